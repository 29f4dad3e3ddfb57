/*
 * Needs a child named SmokeParticles, which is hidden at Start. On interaction the smoke shows for
 * 10 seconds. A torque about the object's right axis spins its rigidbody and an upward force
 * pushes it, while audio plays.
 */
using UnityEngine;

public class FireExtinguisherInteraction:Interaction {


	GameObject smokeParticles;
	// Use this for initialization
	void Start () {
		smokeParticles = transform.FindChildByName ("SmokeParticles").gameObject;
		smokeParticles.SetActive (false);
	}

	public override void HandleInteraction () {
		
		Debug.Log ("FireExtinguisherInteraction HandleInteraction");

		smokeParticles.SetActive (true);
		GetComponent<Rigidbody> ().AddTorque (transform.right*1000);
		GetComponent<Rigidbody> ().AddForce (transform.up * 100);

		Invoke ("StopExtinguisher", 10);
		StartAudio ();
	}

	void StopExtinguisher() {
		smokeParticles.SetActive (false);
	}

}
