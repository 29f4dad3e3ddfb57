/*
 * After Delay seconds, plays audio, triggers this object's EmotionTrigger if present, optionally
 * removes itself and runs the follow-on.
 */
using UnityEngine;

public class EmoteInteraction:Interaction {


	public float Delay;
	public bool RemoveAfterShow;
	// Use this for initialization
	void Start () {
	
	}

	public override void HandleInteraction () {
		
		Debug.Log ("EmoteInteraction HandleInteraction");
		Invoke ("Emote", Delay);
	}

	void Emote() {
		StartAudio ();
		if (GetComponent<EmotionTrigger> () != null) {
			GetComponent<EmotionTrigger> ().Emote ();
		}
		if (RemoveAfterShow) {
			// Destroy is deferred to the end of the frame, so the follow-on below still runs.
			Destroy (this);
			this.gameObject.tag = "Untagged";
		}
		HandleFollowOnInteraction ();
	}
}
