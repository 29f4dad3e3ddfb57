/*
 * Makes the player controller jump and plays the clip, either when triggered or repeatedly while
 * the player stays inside this trigger.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using UnityEngine;


/// <summary>
/// MonoBehaviour class that makes the player jump
/// </summary>
public class JumpInteraction : Interaction {

	public bool BounceOnCollisionStay;

	private RigidbodyFPSController controller;



	void Start ()
	{
		// An object named CharController must exist at Start.
		controller = GameObject.Find ("CharController").GetComponent<RigidbodyFPSController> ();
	}

	override public void HandleInteraction ()
	{
		controller.Jump ();
		StartAudio ();
	}

	void OnTriggerStay (Collider other)
	{
		if (other.tag == "Player") {
			if (BounceOnCollisionStay) {
				HandleInteraction ();
			}
		}
	}
}
