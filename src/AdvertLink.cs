/*
 * Holds two store links and, when OnClick runs, opens the Android one through Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdvertLink : MonoBehaviour 
{
	public string AndroidAdLink = "https://play.google.com/store/apps/details?id=com.example.advertapp";
	public string iOSLink = "https://itunes.apple.com/us/app/example-advert-app/id000000000?ls=1&mt=8";

	void OnClick () 
	{
		Application.OpenURL(AndroidAdLink);
	}
}
