/*
 * Points the camera rig at AutoCamPoint, and after ResetTime seconds points it back at the player
 * and runs the follow-on interaction.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using UnityEngine;


public class MoveCameraInteraction : Interaction {

	public float ResetTime = 3f;
	public GameObject AutoCamPoint;


	override public void HandleInteraction ()
	{
		Debug.Log ("MoveCameraInteraction HandleInteraction");
		if (AutoCamPoint != null) {
			GameObject.Find ("Multipurpose Camera Rig").GetComponent<AutoCam> ().SetTarget (AutoCamPoint.transform);
		}
		// Scheduled even without AutoCamPoint, so the follow-on still runs after the delay.
		Invoke ("SetCameraBack", ResetTime);
	}

	void SetCameraBack ()
	{
		if (AutoCamPoint != null) {
			GameObject.Find ("Multipurpose Camera Rig").GetComponent<AutoCam> ().SetTarget (GameObject.Find ("CharController").transform);
		}
		HandleFollowOnInteraction ();
	}
}
