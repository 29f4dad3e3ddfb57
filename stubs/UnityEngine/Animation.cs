// Stand-in for Unity's animation (UnityEngine): no poses, only the parameters, clips and queue the scripts drive.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		Dictionary<string, float> values;
		int owner;

		Dictionary<string, float> Values
		{
			get
			{
				// A clone made by Instantiate gets its own copy on first use.
				if (owner != GetInstanceID())
				{
					values = values == null ? new Dictionary<string, float>() : new Dictionary<string, float>(values);
					owner = GetInstanceID();
				}
				return values;
			}
		}

		/// <summary>
		/// Triggers stay set, because no state machine runs to consume them.
		/// </summary>
		public void SetTrigger(string name) => Values[name] = 1;
		public void SetBool(string name, bool value) => Values[name] = value ? 1 : 0;
		public bool GetBool(string name) => GetFloat(name) != 0;
		public void SetFloat(string name, float value) => Values[name] = value;
		public float GetFloat(string name) => Values.TryGetValue(name, out float v) ? v : 0;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1, time, length = 1, weight = 1;
		public bool enabled;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states;
		List<string> queue;
		string current;
		int owner;

		void Own()
		{
			// A clone made by Instantiate gets its own states and queue on first use.
			if (owner == GetInstanceID())
			{
				return;
			}
			var old = states;
			states = new Dictionary<string, AnimationState>();
			if (old != null)
			{
				foreach (var s in old.Values)
				{
					states[s.name] = new AnimationState { name = s.name, speed = s.speed, time = s.time, length = s.length, weight = s.weight, enabled = s.enabled };
				}
			}
			queue = queue == null ? new List<string>() : new List<string>(queue);
			owner = GetInstanceID();
		}

		public AnimationState this[string name]
		{
			get
			{
				Own();
				// An unknown name makes a new state of length 1 here, while Unity returns null for
				// a clip the component lacks.
				if (!states.TryGetValue(name, out var s))
				{
					states[name] = s = new AnimationState { name = name };
				}
				return s;
			}
		}

		public IReadOnlyList<string> Queued
		{
			get
			{
				Own();
				return queue;
			}
		}

		public bool IsPlaying(string name) => current == name;

		/// <summary>
		/// Nothing is blended: a queued clip starts only when the current one reaches its length,
		/// while Unity fades from one clip to the next.
		/// </summary>
		public AnimationState CrossFadeQueued(string name)
		{
			Own();
			if (current == null)
			{
				Begin(name);
			}
			else
			{
				queue.Add(name);
			}
			return this[name];
		}

		void Begin(string name)
		{
			var s = this[name];
			s.time = 0;
			s.enabled = true;
			current = name;
		}

		void Update()
		{
			if (current == null)
			{
				return;
			}
			var s = this[current];
			s.time += Time.deltaTime * s.speed;
			if (s.time >= s.length)
			{
				s.enabled = false;
				current = null;
				if (queue.Count > 0)
				{
					Begin(queue[0]);
					queue.RemoveAt(0);
				}
			}
		}
	}
}
