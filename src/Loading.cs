/*
 * Starts loading the CatDogStart scene asynchronously when the scene begins, and updates a label
 * every frame with the progress percentage until the load is done. Once progress reaches 0.8, it
 * switches to a plain LOADING... text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Loading : MonoBehaviour 
{
	public Text LoadLevelLabel;
	
	void Start () 
	{
		StartCoroutine (LoadGameLevelAsync ());
	}
	
	IEnumerator LoadGameLevelAsync() 
	{
		AsyncOperation async = Application.LoadLevelAsync("CatDogStart");
		while (!async.isDone)
		{
			if(async.progress < 0.8f)
			{
				// The cast truncates the percentage. Example: a progress of 0.456 shows LOADING...
				// 45%.
				LoadLevelLabel.text = string.Format("LOADING... {0}%", (int)(async.progress * 100));
			}
			else
			{
				LoadLevelLabel.text = string.Format("LOADING...");
			}
			
			yield return null;
		}
	}
}
