using UnityEngine;

// Makes its characters show an emotion (an Animator trigger) when something happens to its object.
public class EmotionTrigger : MonoBehaviour
{
	public GameObject[] CharactersToEmote = new GameObject[1];
	public string EmotionAnimTrigger = "trigger_excited";

	public void Emote()
	{
		Debug.Log("EmotionTrigger Emote " + EmotionAnimTrigger);
		foreach (var character in CharactersToEmote)
		{
			var animator = character != null ? character.GetComponentInChildren<Animator>() : null;
			if (animator != null)
			{
				animator.SetTrigger(EmotionAnimTrigger);
			}
		}
	}
}
