/*
 * Wakes an animated dog when a collider tagged Player enters its trigger, keeps it facing that
 * collider while it stays, and puts it back to sleep on exit. Each entry also plays its sound and
 * reports an achievement.
 */
using UnityEngine;

public class PuppyFriend : MonoBehaviour {
	// Use this for initialization
	void Start () {
		GetComponent<Animator>().SetBool("IsSleeping", true);
	}
	
	void OnTriggerEnter(Collider collision) {
		if(collision.tag == "Player") {
			GetComponent<Animator>().SetBool("IsSleeping", false);
			// The target point keeps the dog's own height, so the dog turns only about the
			// vertical axis and never tilts toward the player.
			transform.LookAt(new Vector3(collision.transform.position.x, transform.position.y, collision.transform.position.z));
			GetComponent<AudioSource>().playOnAwake = true;
			GetComponent<AudioSource>().Play();
			LeaderboardServices.Instance.HandleAchievement("achievementAnnoyTheDog");
		}
	}
	
	void OnTriggerStay(Collider collision) {
		if(collision.tag == "Player") {
			GetComponent<Animator>().SetBool("IsSleeping", false);
			transform.LookAt(new Vector3(collision.transform.position.x, transform.position.y, collision.transform.position.z));
		}
	}
	
	/// <summary>
	/// The player leaving puts the dog back to sleep and stops the sound.
	/// </summary>
	void OnTriggerExit(Collider collision) {
		if(collision.tag == "Player") {
			GetComponent<Animator>().SetBool("IsSleeping", true);
			GetComponent<Animator>().SetTrigger("trigger_sleep");
			GetComponent<AudioSource>().playOnAwake = false;
			GetComponent<AudioSource>().Stop();
		}
	}
}
