// Stand-in for Unity's audio (UnityEngine): no sound, sources keep their state and the host reads what was played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>
		/// Length can be set here, while in Unity it is read-only and comes from the audio data.
		/// </summary>
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		/// <summary>
		/// Pitch is fixed at 1 with no setter, unlike Unity's settable pitch.
		/// </summary>
		public float pitch { get; } = 1;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		bool playing;
		float started;

		/// <summary>
		/// Time has no setter here, unlike Unity's.
		/// </summary>
		public float time
		{
			get
			{
				float t = playing ? (Time.time - started) * pitch : 0;
				return loop && clip != null && clip.length > 0 ? t % clip.length : t;
			}
		}

		public bool isPlaying => playing && clip != null && (loop || time < clip.length);

		public void Play()
		{
			if (clip != null)
			{
				started = Time.time;
				playing = true;
				Records.Sounds.Add("Play " + clip.name);
			}
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			if (clip != null)
			{
				Records.Sounds.Add("OneShot " + clip.name);
			}
		}

		void OnEnable()
		{
			if (playOnAwake && clip != null)
			{
				Play();
			}
		}

		void OnDisable()
		{
			Stop();
		}
	}

	public static class AudioListener
	{
		public static float volume
		{
			get { return Records.Volume; }
			set { Records.Volume = value; }
		}
	}

	static class Records
	{
		public static readonly List<string> Sounds = new List<string>(), Social = new List<string>();
		public static readonly List<(string name, IDictionary<string, object> data)> Analytics = new List<(string, IDictionary<string, object>)>();
		public static float Volume = 1;
		public static Color Ambient = Default;
		static Color Default => new Color(0.2f, 0.2f, 0.2f, 1);

		static Records()
		{
			Host.OnReset += () =>
			{
				Sounds.Clear();
				Social.Clear();
				Analytics.Clear();
				Volume = 1;
				Ambient = Default;
			};
		}
	}

	public static partial class Host
	{
		public static List<string> Sounds => Records.Sounds;
		public static List<string> SocialReports => Records.Social;
		public static List<(string name, IDictionary<string, object> data)> AnalyticsEvents => Records.Analytics;
	}
}
