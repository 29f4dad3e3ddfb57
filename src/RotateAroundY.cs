using UnityEngine;

public class RotateAroundY : MonoBehaviour {
	/// <summary>
	/// Degrees per second, since each step is scaled by frame time.
	/// </summary>
	public float rotateSpeed = 10f;
	// Update is called once per frame
	void Update () {
		// Rotate around the local Y axis
		transform.Rotate (Vector3.up * Time.deltaTime * rotateSpeed);
	}
}
