/*
 * Makes this character follow the player once triggered. Update walks it toward the player while
 * it is farther than FollowDistance and stops following beyond DisengageDistance. Following also
 * ends through OutOfBounds, or on entering a trigger tagged PenColliderName, which scores, runs
 * the follow-on and removes the component. Each way of ending points the camera back at the
 * player. Messages stay in the speech bubble for SpeechTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowYouInteraction:Interaction {
		[TextArea(3,10)]
		public string MessageText;
		[TextArea(3,10)]
		public string DisengageMessage;
		[TextArea(3,10)]
		public string OutOfBoundsMessage;
		
		Text SpeedBubbleLabel;
	public bool DestroyAfter;

	public string AnimSpeedName;
	public string PenColliderName;
	public float SpeechTime =6;
	/// <summary>
	/// Set only by HandleInteraction and cleared by every way of ending; Update reads it each
	/// frame.
	/// </summary>
	bool following;
	GameObject target;
	public float DisengageDistance=30;

	public float FollowDistance = 10;
	public float MoveSpeed = 20;
	public float RotationSpeed = 5;

	public GameObject FollowCam;


	public override void HandleInteraction () {
		
		Debug.Log ("FollowYouInteraction HandleInteraction");
		// The label and target are looked up here, so the follow logic relies on HandleInteraction
		// having run.
		SpeedBubbleLabel = GameObject.Find("GameTalkText").GetComponent<Text>();

		target = GameObject.Find ("CharController");

		ShowMessage (MessageText);
		following = true;

		if (FollowCam != null) {
			GameObject.Find ("Multipurpose Camera Rig").GetComponent<AutoCam>().SetTarget(FollowCam.transform);
		}


		StartAudio ();
	}

		/// <summary>
		/// A null or empty message leaves the bubble as it is and schedules no hide.
		/// </summary>
		void ShowMessage(string message)
		{
		
		if(SpeedBubbleLabel!=null) {
			
			if(!string.IsNullOrEmpty(message)) {
				SpeedBubbleLabel.enabled = true;
				SpeedBubbleLabel.text = message;
				Invoke ("HideBubble", SpeechTime);
			}
		}
		}
			
		void HideBubble()
		{
				
				SpeedBubbleLabel.enabled = false;   
		}

	void Update() {
		if (following) {
			// Using this object's own height keeps distance and turning horizontal.
			Vector3 TopOfPlayer = new Vector3(target.transform.position.x, this.transform.position.y, target.transform.position.z);
			// With the defaults of 30 and 10, the character walks at 20 units away and stands at
			// 5. At 35 it stops following, and the walk check below still runs in that frame.
			if(Vector3.Distance (this.transform.position, TopOfPlayer) > DisengageDistance)
			{
				StopFollowing ();
			}
			if(Vector3.Distance (this.transform.position, TopOfPlayer) > FollowDistance)
			{
				GetComponent<Animator>().SetFloat(AnimSpeedName, 1f);  
				
				// The slerp turns gradually. At RotationSpeed 5 and 60 fps, each frame covers
				// about 8% of the remaining angle.
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(TopOfPlayer - transform.position), RotationSpeed * Time.deltaTime);
				
				transform.position += transform.forward * MoveSpeed * Time.deltaTime;
			}
			else
			{
				GetComponent<Animator>().SetFloat(AnimSpeedName, 0f);  
			}
		}else {
						GetComponent<Animator>().SetFloat(AnimSpeedName, 0f);  
				}
	}

	void StopFollowing() {
		Debug.Log ("StopFollowing. now follow " + target.transform);
		following = false;
		GameObject.Find ("Multipurpose Camera Rig").GetComponent<AutoCam>().SetTarget(target.transform);
		ShowMessage (DisengageMessage);
		EndAudio ();
	}

	public void OutOfBounds() {
		if (following) {
						following = false;
						GameObject.Find ("Multipurpose Camera Rig").GetComponent<AutoCam> ().SetTarget (target.transform);
						ShowMessage (OutOfBoundsMessage);
				}
	}

	void OnTriggerEnter (Collider col) {

		// The target check means the pen reacts only after HandleInteraction has found the player.
		if (col.tag == PenColliderName && target != null) {
			Debug.Log ("FollowYouInteraction OnTriggerEnter " + PenColliderName);
			following = false;
			if (GetComponent<ItemInteract> () != null) {
				GetComponent<ItemInteract>().HandleInteractionScore();
			}
			GetComponent<Animator>().SetFloat(AnimSpeedName, 0f);  
			following = false;
			GameObject.Find ("Multipurpose Camera Rig").GetComponent<AutoCam>().SetTarget(target.transform);

			if(FollowOnInteraction!=null) {
				FollowOnInteraction.HandleInteraction ();
			}

			Destroy (this);
		}
	}
}
