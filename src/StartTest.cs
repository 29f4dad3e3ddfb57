/*
 * Logs a fixed message when TestButton is called, with no other effect.
 */
using UnityEngine;

public class StartTest : MonoBehaviour {

	public void TestButton () {
		Debug.Log ("TestButton");
	}

}
