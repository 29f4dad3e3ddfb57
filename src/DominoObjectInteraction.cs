/*
 * Knocks over the dominoes one after another, hiding the joystick and jump button until the last
 * one has been tipped. It then restores the controls, runs the follow-on interaction and removes
 * itself.
 */
using UnityEngine;
using System.Collections;

public class DominoObjectInteraction:Interaction {


	public GameObject[] DominoObjects;

	public float TimePerFall=0.5f;

	public float Angle=25f;

	public GameObject JoyStick;
	public GameObject JumpButton;
	// Use this for initialization
	void Start () {
	
	}


	IEnumerator KnockOverDominos() {
		JoyStick.SetActive (false);
		JumpButton.SetActive (false);
		for(int i=0;i<DominoObjects.Length;i++) {
			Debug.Log ("rotate");
			GameObject domino = DominoObjects [i];
			// Each domino tilts by Angle degrees about the given local axis over TimePerFall.
			// Waiting the same time makes them fall in turn, so 4 dominoes at 0.5 s take 2 s.
			LeanTween.rotateAroundLocal(domino, new Vector3(-10f,0f,0f), Angle, TimePerFall);
			yield return new WaitForSeconds(TimePerFall);
		}

		Complete ();

	}

	public override void HandleInteraction () {
		
		Debug.Log ("DominoObjectInteraction HandleInteraction");
		StartCoroutine (KnockOverDominos ());
	}

	void Complete() {
		JoyStick.SetActive (true);
		JumpButton.SetActive (true);
		HandleFollowOnInteraction ();
		Destroy (this);
	}
}
