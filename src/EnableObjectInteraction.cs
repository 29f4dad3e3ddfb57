/*
 * At Start, sets Object active unless DisableOnStart is set. Timer seconds after the interaction
 * it sets Object's state to Enable, plays audio and runs the follow-on. It can also untag and
 * remove itself.
 */
using UnityEngine;

public class EnableObjectInteraction : Interaction {

	public bool Enable=true;
	public GameObject Object;

	public bool DisableOnStart;

	public float Timer;
	public bool RemoveOnComplete;
	// Use this for initialization
	void Start () {
		Object.SetActive (!DisableOnStart);
	}
	
	public override void HandleInteraction () {

		Invoke ("ToggleEnable", Timer);
	}

	void ToggleEnable() {
		Object.SetActive (Enable);
		StartAudio ();
		HandleFollowOnInteraction ();
		if (RemoveOnComplete) {
			this.gameObject.tag = "Untagged";
			Destroy (this);
		}
	}
}
