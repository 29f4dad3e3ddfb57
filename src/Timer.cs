using UnityEngine;
using UnityEngine.UI;

// The time trial's countdown on its label, shown as m:ss; at zero it ends the trial.
public class Timer : MonoBehaviour
{
	public float TrialSeconds = 60;
	public Text TimerText;
	private float timeLeft;
	private bool running;

	public void StartTimer()
	{
		timeLeft = TrialSeconds;
		running = true;
		ShowTime();
	}

	void Update()
	{
		if (!running)
		{
			return;
		}
		timeLeft = Mathf.Max(0, timeLeft - Time.deltaTime);
		ShowTime();
		if (timeLeft <= 0)
		{
			running = false;
			Game.Instance.StopTimeTrial();
		}
	}

	void ShowTime()
	{
		if (TimerText == null)
		{
			TimerText = GetComponentInChildren<Text>();
		}
		// Whole seconds rounded up, so the label reads 0:00 only when the time is over.
		var secs = (int)System.Math.Ceiling(timeLeft);
		TimerText.text = string.Format("{0}:{1:00}", secs / 60, secs % 60);
	}
}
