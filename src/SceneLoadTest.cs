/*
 * Loads the scene whose name is set in SceneName when LoadScene is invoked.
 */
using UnityEngine;

public class SceneLoadTest : MonoBehaviour {

	public string SceneName;
	
	public void LoadScene()
	{
		Application.LoadLevel (SceneName);
	}
}
