/*
 * Turns this trigger volume into a chase zone. Any collider that enters or stays switches
 * FollowingObject's following on and shows the shared exclamation label, and any collider that
 * leaves switches both off.
 */
using UnityEngine;

public class AnimalChaseArea : MonoBehaviour {
	
	public AIFollow FollowingObject;
	
	void OnTriggerEnter(Collider col)
	{
		FollowingObject.FollowEnabled = true;

		if (Game.Instance.ExclamationLabel != null)
		{
			Game.Instance.ExclamationLabel.SetActive(true);
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		FollowingObject.FollowEnabled = false;
		if (Game.Instance.ExclamationLabel != null)
		{
			Game.Instance.ExclamationLabel.SetActive(false);
		}
	}
	
	void OnTriggerStay(Collider other)
	{
		FollowingObject.FollowEnabled = true;
		if (Game.Instance.ExclamationLabel != null)
		{
			Game.Instance.ExclamationLabel.SetActive(true);
		}
	}
}
