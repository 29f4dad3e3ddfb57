/*
 * Queues a dog animation sequence once, at start: a loop adds the same fourteen clips twice, and
 * B_idle goes last. CrossFadeQueued blends each clip in after the previous one ends, so the queue
 * plays through on its own.
 */
using UnityEngine;

public class DogAnims : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// Two passes of fourteen clips each, 28 queued in all.
		for(int i = 0; i < 2; i++)
		{
			GetComponent<Animation>().CrossFadeQueued("A_idle_no_loop");
			GetComponent<Animation>().CrossFadeQueued("A_cry");
			GetComponent<Animation>().CrossFadeQueued("A_cry");
			GetComponent<Animation>().CrossFadeQueued("A_cry");
		
			GetComponent<Animation>().CrossFadeQueued("A_cry");
			GetComponent<Animation>().CrossFadeQueued("A_idle_no_loop");
			GetComponent<Animation>().CrossFadeQueued("A_play");
			GetComponent<Animation>().CrossFadeQueued("A_idle_no_loop");
			GetComponent<Animation>().CrossFadeQueued("AtoB");
		
			GetComponent<Animation>().CrossFadeQueued("B_paw");
			GetComponent<Animation>().CrossFadeQueued("B_paw");
			GetComponent<Animation>().CrossFadeQueued("B_idle_no_loop");
			GetComponent<Animation>().CrossFadeQueued("B_sit_high_no_loop");
			GetComponent<Animation>().CrossFadeQueued("B_idle_no_loop");
		}
		
		// Queued only once, after all 28 clips from the loop.
		GetComponent<Animation>().CrossFadeQueued("B_idle");
	}
}
