/*
 * Moves the character to a randomly chosen point with a LeanTween move and can fire an animation
 * trigger as it starts. Once the tween time has passed, Arrived fires an arrival trigger, resets
 * the orientation and runs the follow-on interaction. Nothing happens when MoveToPoints is empty.
 */
using UnityEngine;

public class ClimbObjectInteraction:Interaction {

	public GameObject[] MoveToPoints;
	public string AnimTrigger;
	public string AnimOnArrival;

	public bool StopSplineAnimation;

	public bool DestroyAfter;
	public bool FaceArrivalPoint;

	public float Speed = 10f;

	GameObject character;
	// Use this for initialization
	void Start () {
		character = GameObject.Find ("CharController");
	}

	public override void HandleInteraction () {
		
		Debug.Log ("MoveToPointInteraction HandleInteraction");
		if (MoveToPoints.Length > 0) {
			// The integer overload of Random.Range excludes the upper bound, so the index ranges
			// from 0 to Length-1.
			GameObject movePoint = MoveToPoints[Random.Range(0,MoveToPoints.Length)];
			character.transform.LookAt(movePoint.transform);
			Vector3 moveToVect = new Vector3(movePoint.transform.position.x, movePoint.transform.position.y, movePoint.transform.position.z);
		
			// Speed acts as a base duration in seconds. With 10, the move lasts between 10 and 15
			// seconds.
			float time = Speed + (Random.Range(0f,0.5f)*Speed);
			LeanTween.move (character, moveToVect, time);
			if(!string.IsNullOrEmpty(AnimTrigger)) {
				character.GetComponentInChildren<Animator>().SetTrigger(AnimTrigger);
			}
			if(StopSplineAnimation && GetComponent<SplineAnimator>()!=null) {
				GetComponent<SplineAnimator>().enabled = false;
			}
			// Arrived is scheduled for the same duration as the tween, so it fires as the
			// character reaches the point.
			Invoke("Arrived", time);
		}
	}


	void Arrived() {
		if(!string.IsNullOrEmpty(AnimOnArrival)) {
			character.GetComponentInChildren<Animator>().SetTrigger(AnimOnArrival);
		}

		// Keeps only the yaw left by the earlier LookAt and levels pitch and roll; otherwise all
		// rotation is cleared.
		if(FaceArrivalPoint) {
			character.transform.eulerAngles = new Vector3(0f, character.transform.eulerAngles.y,0f);
		}else {
			character.transform.eulerAngles = Vector3.zero;
		}
		HandleFollowOnInteraction ();
		if(DestroyAfter)
			Destroy (this);
	}

}
