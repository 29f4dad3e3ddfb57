/*
 * Keeps the scripts on EnabledObjects off until triggered. When triggered, it turns them on,
 * scales this object to ScaleTo over Time seconds with a clip, and afterward removes its
 * AudioSource and this component. Any collider leaving this trigger turns those scripts off again.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using UnityEngine;
using System.Collections.Generic;


public class ScaleInteraction : Interaction {

	public Vector3 ScaleTo;
	/// <summary>
	/// Inside this class, Time names this field, not UnityEngine.Time.
	/// </summary>
	public float Time;

	public List<GameObject> EnabledObjects;

	// Use this for initialization
	void Start () {

		foreach (GameObject obj in EnabledObjects) {
			foreach (MonoBehaviour comp in obj.GetComponents<MonoBehaviour>()) {
				comp.enabled = false;
			}
		}
	}

	override public void HandleInteraction ()
	{
		Debug.Log ("ScaleInteraction HandleInteraction");
		foreach (GameObject obj in EnabledObjects) {
			foreach (MonoBehaviour comp in obj.GetComponents<MonoBehaviour>()) {
				comp.enabled = true;
			}
		}
		StartAudio ();
		LeanTween.scale (gameObject, ScaleTo, Time);
		Invoke ("Remove", Time);
	}

	void OnTriggerExit (Collider col)
	{
		foreach (GameObject obj in EnabledObjects) {
			foreach (MonoBehaviour comp in obj.GetComponents<MonoBehaviour>()) {
				comp.enabled = false;
			}
		}
	}

	void Remove ()
	{
		Destroy (GetComponent<AudioSource> ());
		Destroy (this);
	}
}
