/*
 * When the player enters this trigger, every active FollowYouInteraction in the scene is told it
 * is out of bounds.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using UnityEngine;


public class StopFollowingCollider : MonoBehaviour {

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player") {

			FollowYouInteraction[] followAgents = FindObjectsOfType (typeof(FollowYouInteraction)) as FollowYouInteraction[];
			foreach (FollowYouInteraction follower in followAgents) {
				follower.OutOfBounds ();
			}
		}
	}
}
