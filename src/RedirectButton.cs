/*
 * Opens a fixed store page through Application.OpenURL when clicked.
 */
using UnityEngine;

public class RedirectButton : MonoBehaviour {
	
	void OnClick() {
		string bundleId = "com.torrador.petsimulator";
		Application.OpenURL("https://play.google.com/store/apps/details?id="+bundleId);
	}
}
