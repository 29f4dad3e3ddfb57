using UnityEngine;

[System.Serializable]
public class GameOverText : MonoBehaviour
{
	public static bool	canAnimateLoseScreen;
	public Vector3		shownPosition;
	public float		speed					= 4f;
	
	public virtual void Start ()
	{
		canAnimateLoseScreen = false;
	}
	
	// Once the level is lost the text eases toward shownPosition (local to its parent).
	public virtual void Update ()
	{
		if (canAnimateLoseScreen)
			transform.localPosition = Vector3.Lerp(transform.localPosition, shownPosition, Mathf.Min(1f, speed * Time.deltaTime));
	}
}
