/*
 * At start, sets the idle clip's playback speed to a random value from 0.5 to 1.2, choosing the
 * clip by scene name.
 */
using UnityEngine;

public class AnimSpeed : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		if(Application.loadedLevelName.Contains("Dog"))
			GetComponent<Animation>()["B_idle"].speed = Random.Range(0.5f, 1.2f);
		else
			GetComponent<Animation>()["B_idle_loop"].speed = Random.Range(0.5f, 1.2f);
	}
}
