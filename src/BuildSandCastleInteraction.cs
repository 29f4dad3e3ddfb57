/*
 * Plays a timed build sequence when the interaction fires. It can point the camera rig at a set
 * point, then turns the player to face this object. For each castle piece it triggers three
 * punches with sand particles and then reveals the piece. Afterwards it idles the player, excites
 * an optional partner and can remove itself. It then returns the camera to the character and hands
 * control to the follow-on interaction.
 */
using UnityEngine;
using System.Collections;

public class BuildSandCastleInteraction:Interaction {

	public GameObject[] SandCastlePieces;
	public GameObject SandParticles;
	public Animator PartnerAnimator;
	// Use this for initialization
	void Start () {
	
	}

	public float BuildPieceWaitTime = 2f;

	public GameObject AutoCamPoint;

	public bool RemoveAfterShow = true;

	public override void HandleInteraction () {
		
		// Runs as a coroutine so the per-piece waits span several frames instead of blocking the
		// caller.
		StartCoroutine(BuildCastle ());
	}

	IEnumerator BuildCastle() {
		if (AutoCamPoint != null) {
			GameObject.Find ("Multipurpose Camera Rig").GetComponent<AutoCam> ().SetTarget (AutoCamPoint.transform);

		}

		// Using the player's own height as the target y turns the parent about the vertical axis
		// only.
		Game.Instance.PetPlayer.transform.parent.LookAt (new Vector3( transform.position.x, Game.Instance.PetPlayer.transform.position.y, transform.position.z));

		Animator moveToAnimator = Game.Instance.PetPlayer.GetComponent<Animator>();
		// With the default of 2 seconds, punches come about 0.67 s apart. Each piece then takes 3
		// × 0.67 + 1 = 3 s in total.
		float animWaitTime = BuildPieceWaitTime / 3f;
		foreach(GameObject piece in SandCastlePieces) {
			StartAudio ();
			moveToAnimator.SetTrigger("trigger_punch");
			SandParticles.SetActive(true);
			yield return new WaitForSeconds(animWaitTime);
			moveToAnimator.SetTrigger("trigger_punch");
			yield return new WaitForSeconds(animWaitTime);
			moveToAnimator.SetTrigger("trigger_punch");
			yield return new WaitForSeconds(animWaitTime);
			SandParticles.SetActive(false);
			piece.SetActive (true);
			yield return new WaitForSeconds(BuildPieceWaitTime / 2f);
		}
		moveToAnimator.SetTrigger("trigger_idle");

		if(PartnerAnimator!=null) {
			PartnerAnimator.SetTrigger("trigger_excited");
		}

		if (RemoveAfterShow) {
			// Destroy takes effect at the end of the frame, so the tag change, camera reset and
			// follow-on below still run in this frame.
			Destroy (this);
			this.gameObject.tag = "Untagged";

		}

		if (AutoCamPoint != null) {
			GameObject.Find ("Multipurpose Camera Rig").GetComponent<AutoCam> ().SetTarget (GameObject.Find ("CharController").transform);

		}

		HandleFollowOnInteraction ();
	}
}
