/*
 * Keeps a sound on/off flag in PlayerPrefsX, applies it to the main camera's AudioSource and swaps
 * the icon sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundToggle : MonoBehaviour {
	public static string SoundOnPref = "SoundOnPref";
	public Sprite SoundOnSprite;
	public Sprite SoundOffSprite;
	public Image SoundIcon;

	public bool SoundOn = true;

	// Use this for initialization
	void Start () {
		// Defaults to on when nothing is saved; ToggleSound then applies the value and saves it
		// again.
		SoundOn = PlayerPrefsX.GetBool(SoundOnPref, true);
		ToggleSound ();

	}

	public void ChangeSound ()
	{
		SoundOn = !SoundOn;
		ToggleSound ();
	}

	void ToggleSound()
	{
		PlayerPrefsX.SetBool(SoundOnPref, SoundOn);
		if(SoundOn)
		{
			SoundIcon.sprite = SoundOffSprite;
			// Needs an AudioSource on Camera.main, since GetComponent gives null otherwise.
			Camera.main.GetComponent<AudioSource>().Play();
		}
		else
		{
			SoundIcon.sprite = SoundOnSprite;
			Camera.main.GetComponent<AudioSource>().Stop();
		}
	}
}
