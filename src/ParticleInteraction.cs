/*
 * Shows or hides the Particles object according to TurnOn, plays the clip and runs the follow-on
 * interaction at once.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using UnityEngine;


public class ParticleInteraction : Interaction {


	public GameObject Particles;
    public bool TurnOn = true;

	override public void HandleInteraction ()
	{
		Debug.Log ("ParticleInteraction HandleInteraction");
        Particles.SetActive(TurnOn);
		StartAudio ();
		HandleFollowOnInteraction ();

	}

}
