using UnityEngine;

// The cat's noises; the scratch action plays one of them.
public class CatSoundEffects : MonoBehaviour
{
	public AudioClip[] CatNoises;

	public void PlayCatNoiseOnce()
	{
		if (CatNoises == null || CatNoises.Length == 0)
		{
			return;
		}
		var source = GetComponent<AudioSource>();
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
		}
		source.PlayOneShot(CatNoises[Random.Range(0, CatNoises.Length)]);
	}
}
