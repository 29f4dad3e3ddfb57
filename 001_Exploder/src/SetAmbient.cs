using UnityEngine;

[AddComponentMenu("Tests/SetAmbient")]
public class SetAmbient : MonoBehaviour {
	
	public Color ambient;
	
	protected void Start() {
		// Each instance multiplies the scene-wide ambient, so two instances compound to 2.25.
		RenderSettings.ambientLight *= 1.5f;
	}
	
}
