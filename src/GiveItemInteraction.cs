/*
 * Hides Item at Start and reveals it on interaction, along with an optional bubble message, the
 * follow-on interaction and audio. Five seconds later the bubble is hidden, and with
 * RemoveAfterShow the component removes itself.
 */
using UnityEngine;

using UnityEngine.UI;

public class GiveItemInteraction:Interaction {


	[TextArea(3,10)]
	public string MessageText;
	
	Text SpeedBubbleLabel;

	public GameObject Item;

	public bool RemoveAfterShow;
	// Use this for initialization
	void Start () {
		Item.SetActive (false);
		SpeedBubbleLabel = GameObject.Find("GameTalkText").GetComponent<Text>();
	}

	public override void HandleInteraction () {
		
		Debug.Log ("GiveItemInteraction HandleInteraction");
		Item.SetActive (true);

		if (SpeedBubbleLabel != null) {
			if (!string.IsNullOrEmpty (MessageText)) {
				SpeedBubbleLabel.enabled = true;
				SpeedBubbleLabel.text = MessageText;
			}
		}
		HandleFollowOnInteraction ();
		StartAudio ();
		// The hide is scheduled even when no message was shown, and it is also where the optional
		// removal happens.
		Invoke ("HideBubble", 5);
	}
	void HideBubble() {
		SpeedBubbleLabel.enabled = false;   

		if (RemoveAfterShow) {
			Destroy (this);
			this.gameObject.tag = "Untagged";
		}
	}
}
