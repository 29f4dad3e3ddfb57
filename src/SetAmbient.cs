/*
 * Sets the scene's ambient light to the inspector colour once at start.
 */
using UnityEngine;

[AddComponentMenu("Tests/SetAmbient")]
public class SetAmbient : MonoBehaviour {
	
	public Color ambient;
	
	protected void Start() {
		RenderSettings.ambientLight = ambient;
	}
	
}
