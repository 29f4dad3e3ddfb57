// Stand-in for Unity's Input (UnityEngine): the mouse, touches and keys the host feeds in; presses last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began }

	public enum KeyCode
	{
		Escape = 27, Space = 32,
		Alpha0 = 48,
		P = 112
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static bool held, down;
		internal static Touch[] ts = new Touch[0];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 can read as pressed in this stub. Unity also reports the right and middle
		/// buttons (1 and 2).
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && (held || down);
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static Touch[] touches => (Touch[])ts.Clone();
		public static int touchCount => ts.Length;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(string name) => keys.Contains(Key(name));

		// Unity's key names: "a", "1", "space", "escape", ...
		static KeyCode Key(string n)
		{
			n = n.ToLowerInvariant();
			if (n.Length == 1) return char.IsDigit(n[0]) ? KeyCode.Alpha0 + (n[0] - '0') : (KeyCode)n[0];
			return Enum.TryParse(n, true, out KeyCode k) ? k : throw new ArgumentException("Input Key named: " + n + " is unknown");
		}

		internal static void Reset()
		{
			held = false;
			mousePosition = Vector3.zero;
			EndFrame();
		}

		internal static void EndFrame()
		{
			down = false;
			ts = new Touch[0];
			keys.Clear();
		}
	}
}
