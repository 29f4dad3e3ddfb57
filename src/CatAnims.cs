/*
 * Queues a fixed sequence of cat animations once, at start: two identical passes of idle, cry,
 * play, the AtoB transition, picks, wash and idle, followed by a final B_idle_loop.
 * CrossFadeQueued appends each clip to play after the one before it ends, blending into it. The
 * whole sequence then runs without further code, and the order of the calls is the order on
 * screen.
 */
using UnityEngine;

public class CatAnims : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// Each call adds to the queue rather than interrupting the current clip, so these eleven
		// clips play one after another.
		GetComponent<Animation>().CrossFadeQueued("A_idle");
		GetComponent<Animation>().CrossFadeQueued("A_cry");
		GetComponent<Animation>().CrossFadeQueued("A_idle");
		GetComponent<Animation>().CrossFadeQueued("A_play");
		GetComponent<Animation>().CrossFadeQueued("A_idle");
		GetComponent<Animation>().CrossFadeQueued("AtoB");
		GetComponent<Animation>().CrossFadeQueued("B_picks");
		GetComponent<Animation>().CrossFadeQueued("B_picks");
		GetComponent<Animation>().CrossFadeQueued("B_idle");
		GetComponent<Animation>().CrossFadeQueued("B_wash");
		GetComponent<Animation>().CrossFadeQueued("B_idle");
		
		// The second pass repeats the first eleven clips exactly, in the same order.
		GetComponent<Animation>().CrossFadeQueued("A_idle");
		GetComponent<Animation>().CrossFadeQueued("A_cry");
		GetComponent<Animation>().CrossFadeQueued("A_idle");
		GetComponent<Animation>().CrossFadeQueued("A_play");
		GetComponent<Animation>().CrossFadeQueued("A_idle");
		GetComponent<Animation>().CrossFadeQueued("AtoB");
		GetComponent<Animation>().CrossFadeQueued("B_picks");
		GetComponent<Animation>().CrossFadeQueued("B_picks");
		GetComponent<Animation>().CrossFadeQueued("B_idle");
		GetComponent<Animation>().CrossFadeQueued("B_wash");
		GetComponent<Animation>().CrossFadeQueued("B_idle");
		
		// Queued last, so it starts only after both passes, 22 clips in all, have played.
		GetComponent<Animation>().CrossFadeQueued("B_idle_loop");
	}
}
