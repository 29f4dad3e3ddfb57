using UnityEngine;

[System.Serializable]
public class WinLevelPlane : MonoBehaviour
{
	public static bool	canAnimateWinScreen;
	public static bool	wonMedal;
	public Vector3		shownPosition;
	public float		speed					= 4f;
	public GameObject	medal;
	
	// Each level starts with the plane hidden and no medal.
	public virtual void Start ()
	{
		canAnimateWinScreen = false;
		wonMedal = false;
		if (medal != null)
			medal.SetActive(false);
	}
	
	// Once the level is won the plane eases toward shownPosition (local to its parent).
	public virtual void Update ()
	{
		if (!canAnimateWinScreen)
			return;
		transform.localPosition = Vector3.Lerp(transform.localPosition, shownPosition, Mathf.Min(1f, speed * Time.deltaTime));
		if (medal != null)
			medal.SetActive(wonMedal);
	}
}
