/*
 * Hides the redirect panel, then downloads a remote text file. If the text contains redirect=true,
 * the jump button and joystick objects are destroyed and the panel is shown.
 */
using UnityEngine;
using System.Collections;

public class RedirectCheck : MonoBehaviour {

	public GameObject RedirectPanel;

	// Use this for initialization
	void Start () {
		print("init ad");
		Invoke("PlayAds", 2);
		RedirectPanel.SetActive(false);
		string url = "http://www.config-host.example/apps/dogsim/config.txt";
		WWW www = new WWW(url);
		StartCoroutine(WaitForRequest(www));
	}
	
	IEnumerator WaitForRequest(WWW www)
	{
		// The coroutine waits here until the download finishes. On an error neither branch runs,
		// so the panel stays hidden as Start left it.
		yield return www;
		
		// check for errors
		if (string.IsNullOrEmpty(www.error))
		{
			if(www.text.Contains("redirect=true"))
			{
				print ("Show Redirect Frame : "+www.text);
				
				Destroy(GameObject.Find("JumpButton"));
				Destroy(GameObject.Find("Move_Turn_Joystick"));
				RedirectPanel.SetActive(true);
			}
			else
			{
				print ("WWW Ok!: " + www.data);
				RedirectPanel.SetActive(false);
			}
		}
	}

	void PlayAds() {
		print ("PlayAd");
	}
}
