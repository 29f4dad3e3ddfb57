/*
 * Fires TriggerName on AnimationTarget's Animator and plays the interaction audio when the action
 * runs.
 */
using UnityEngine;

public class AnimationInteraction : Interaction {

	public GameObject AnimationTarget;
	public string TriggerName;

	public override void HandleInteraction()
	{
		Debug.Log("AnimationInteraction HandleInteraction");
		AnimationTarget.GetComponent<Animator>().SetTrigger(TriggerName);
		StartAudio();
	}

}
