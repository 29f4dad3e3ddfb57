/*
 * An interaction that unlocks an animal-head achievement named after this GameObject and records
 * an analytics event. It then hides the renderer, destroys the BoxCollider so the object cannot be
 * triggered again, and shows the optional unlock particles.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class AnimalFriendUnlockInteraction : Interaction 
{
	public GameObject UnlockParticles;
	
	void Start()
	{
	}

	public override void HandleInteraction()
	{
		Debug.Log("AnimalFriendUnlockInteraction HandleInteraction");
		StartAudio();
		LeaderboardServices.Instance.UnlockAnimalHeadAchievement(gameObject.name);
		Analytics.CustomEvent("UnlockAnimalHeadAchievement", new Dictionary<string, object>
		{
    		{ "name", gameObject.name }
		});
		GetComponent<Renderer>().enabled = false;
		Destroy(GetComponent<BoxCollider>());
		if (UnlockParticles != null)
		{
			UnlockParticles.SetActive(true);
		}
	}

	void Deactive()
	{
		gameObject.SetActive(false);
	}
}
