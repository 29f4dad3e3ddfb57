using UnityEngine;

// A short scale punch of its object (the score star when the progress changes).
public class Bounce : MonoBehaviour
{
	public float PunchScale = 1.3f;
	public float BounceTime = 0.5f;
	private Vector3 restScale;
	private bool restKnown;

	public void DoBounce()
	{
		// Every bounce starts from and ends at the first scale seen, so quick repeats can't grow it.
		if (!restKnown)
		{
			restScale = transform.localScale;
			restKnown = true;
		}
		transform.localScale = restScale;
		LeanTween.scale(gameObject, restScale * PunchScale, BounceTime).setEase(LeanTweenType.punch).setOnComplete(() =>
		{
			transform.localScale = restScale;
		});
	}
}
