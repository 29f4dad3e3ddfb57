using UnityEngine;
using System.Collections;

public class RandomShake : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		StartCoroutine(StartShake());		
	}
	
	IEnumerator StartShake()
	{
		// Ten shakes, 5 seconds apart, each fading over 5 seconds.
		for(int i = 0; i < 10; i++)
		{
			Shake();
			yield return new WaitForSeconds(5);
		}
	}
	
	void Shake()
	{
		// A fixed offset samples the same noise value, so every shake has equal strength.
		float timeOffset = 9.5f;
		
		float startingPower = Mathf.PerlinNoise (timeOffset,0.0f) * 50;
		// power = p * p * 0.30, where p is the noise value times 50.
		startingPower *= startingPower * 0.30f;
		
    	float shakeAmount = startingPower * 0.2f; // how much it will shake by
    	float shakeTime = 0.32f; // time to complete the shake
    	float shakeFadeTime = 5.0f; // time to fade the shake
    	
    	LTDescr shakeTween = LeanTween.rotateAroundLocal( gameObject, Vector3.right, shakeAmount, shakeTime ).setEase(LeanTweenType.punch ).setLoopClamp().setRepeat(-1);
    	// Scales the punch rotation down from shakeAmount to 0 over shakeFadeTime.
    	LeanTween.value( gameObject, shakeAmount, 0,  shakeFadeTime ).setOnUpdate( (float val)=> { shakeTween.setTo(Vector3.right*val); } ).setEase(LeanTweenType.easeOutQuad);
	}
}
