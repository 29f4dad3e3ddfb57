/*
 * StartDelay seconds after the interaction, turns on the drunk camera filter and plays the audio.
 * The filter is turned off EndDelay seconds later, so the defaults give on at 1 s and off at 6 s.
 */
using UnityEngine;

public class DrunkInteraction:Interaction {


	public CameraFilterPack_FX_Drunk2 CameraFilter;

	public float StartDelay=1f;
	public float EndDelay=5f;

	// Use this for initialization
	void Start () {
	
	}

	public override void HandleInteraction () {
		
		Debug.Log ("DrunkInteraction HandleInteraction");
		Invoke ("StartDrunk", StartDelay);
	}

	void StartDrunk() {
		StartAudio ();
		CameraFilter.enabled = true;
		Invoke ("StopDrunk", EndDelay);
	}

	void StopDrunk() {
		CameraFilter.enabled = false;
	}
}
