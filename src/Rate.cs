/*
 * Runs a custom rating dialog through UniRate. Awake switches UniRate to a customized prompt, and
 * while the object is enabled, the prompt event opens RatePanel. Button handlers then mark the
 * version as rated or declined and show or hide the two panels.
 */
using UnityEngine;

public class Rate : MonoBehaviour {
	public GameObject RatePanel;
	public GameObject BadRatePanel;

	void Awake ()
	{
		UniRate.Instance.useCustomizedPromptView = true;
	}

	void OnEnable ()
	{
		// Paired with the unsubscribe in OnDisable, so a disabled object does not react to
		// prompts.
		UniRate.Instance.OnPromptedForRating += ShowRatingPrompt;
	}

	// Use this for initialization
	void Start () {
	
	}

	void ShowRatingPrompt()
	{
		Debug.LogWarning ("ShowRatingPrompt");
		RatePanel.SetActive (true);
	}

	public void DoRating()
	{
		Debug.Log ("DoRating");

		UniRate.Instance.RateIfNetworkAvailable ();
		UniRate.Instance.ratedThisVersion = true;
	}

	public void CloseRatePanel()
	{
		UniRate.Instance.declinedThisVersion = true;
		RatePanel.SetActive (false);
		BadRatePanel.SetActive (false);
	}

	public void  RateLow()
	{
		Debug.Log ("RateLow");
		// Marks the version rated without opening the store, then swaps to BadRatePanel.
		UniRate.Instance.ratedThisVersion = true;
		BadRatePanel.SetActive (true);
		RatePanel.SetActive (false);

	}

	public void RateHigh()
	{
		Debug.Log ("RateHigh");
		// DoRating sets ratedThisVersion, then CloseRatePanel also sets declinedThisVersion, so
		// both flags end up true.
		DoRating ();
		CloseRatePanel ();
	}

	public void SendBadRateEmail()
	{
		Debug.Log ("SendBadRateEmail");
		RatePanel.SetActive (false);
		Prime31.EtceteraAndroid.showEmailComposer ("petsim-support@studio.example","Pet Sim Feedback (Android)",string.Empty,false); 
		CloseRatePanel ();

	}

	void OnDisable()
	{
		UniRate.Instance.OnPromptedForRating -= ShowRatingPrompt;
	}

	void OnDestory()
	{
		UniRate.Instance.OnPromptedForRating -= ShowRatingPrompt;
	}
}
