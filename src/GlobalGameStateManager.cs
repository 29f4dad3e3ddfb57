using UnityEngine;

// Play-time bookkeeping for gameManager.keepTimeTrack; the statics live for the whole run.
[System.Serializable]
public class GlobalGameStateManager : MonoBehaviour
{
	public static float	totalGameTimePassed;
	public static float	lastSaveTime;
}
