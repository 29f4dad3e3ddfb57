// Stand-in for Unity's Input (UnityEngine): the mouse, touches and keys the host feeds in; presses last one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }
	}

	public static class Input
	{
		internal static bool held, down, up;
		internal static Touch[] ts = new Touch[0];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButton(int button) => button == 0 && (held || down);
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;
		public static Touch[] touches => (Touch[])ts.Clone();
		public static int touchCount => ts.Length;
		public static Touch GetTouch(int index) => ts[index];
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetKeyUp(KeyCode key) => keys.Contains(key);
		public static bool GetKey(string name) => keys.Contains(Key(name));
		public static bool GetKeyDown(string name) => keys.Contains(Key(name));
		public static bool GetKeyUp(string name) => keys.Contains(Key(name));

		// Unity's key names: "a", "1", "up", "space", "escape", "return", ...
		static KeyCode Key(string n)
		{
			n = n.ToLowerInvariant();
			if (n.Length == 1) return char.IsDigit(n[0]) ? KeyCode.Alpha0 + (n[0] - '0') : (KeyCode)n[0];
			if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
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
			down = up = false;
			ts = new Touch[0];
			keys.Clear();
		}
	}
}
