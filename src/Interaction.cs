/*
 * Base class for scene interactions. A subclass's HandleInteraction applies its effect, may play
 * the clip through StartAudio, and passes control to FollowOnInteraction through
 * HandleFollowOnInteraction, so chained components run one after another.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using UnityEngine;


public abstract class Interaction : MonoBehaviour {
	public AudioClip InteractionAudio;
	public float AudioVolume = 0.3f;
	public bool LoopAudio;
	public Interaction FollowOnInteraction;
	/// <summary>
	/// Only StartAudio sets this, so EndAudio does nothing if StartAudio never ran or had no clip.
	/// </summary>
	private AudioSource audioSource;

	abstract public void HandleInteraction ();

	public void StartAudio ()
	{
		if (InteractionAudio != null) {
			if (gameObject.GetComponent<AudioSource> () == null) {
				audioSource = gameObject.AddComponent<AudioSource> ();
			} else {
				audioSource = gameObject.GetComponent<AudioSource> ();
			}
			audioSource.loop = LoopAudio;
			audioSource.clip = InteractionAudio;
			audioSource.volume = AudioVolume;

			// A source that is already playing is not restarted.
			if (!audioSource.isPlaying) {
				audioSource.Play ();
			}
		}

	}

	public void EndAudio ()	{
		Debug.Log ("Interaction EndAudio");
		if (audioSource != null) {
			audioSource.Stop ();
			Destroy (audioSource);
		}
	}

	public void HandleFollowOnInteraction ()
	{
		RemoveInteractionParticles ();
		if (FollowOnInteraction != null) {
			FollowOnInteraction.HandleInteraction ();
		}
	}

	public void RemoveInteractionParticles ()
	{
		// The child is looked up by name twice; when it is found, its whole GameObject is
		// destroyed.
		if (transform.FindChildByName ("InteractionStarTwinkle")) {
			Destroy (transform.FindChildByName ("InteractionStarTwinkle").gameObject);
		}
	}
}
