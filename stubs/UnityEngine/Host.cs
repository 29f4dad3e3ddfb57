// The host side of the Unity stand-in (not a Unity API): what the example and the tests use to build scenes, run frames and give input.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static partial class Host
	{
		public static readonly List<string> Log = new List<string>(), LoadedScenes = new List<string>(), OpenedUrls = new List<string>();
		public static bool Echo, QuitRequested;
		public static event Action OnReset;
		static string temp;

		internal static void Write(string line)
		{
			Log.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		// A fresh world. The same folder again is a new run of the game: the last run's PlayerPrefs are saved
		// (as Unity does on quit) and read back.
		public static void Reset(string persistentDataPath = null)
		{
			if (persistentDataPath != null && persistentDataPath == Application.persistentDataPath) PlayerPrefs.Save();
			Engine.Clear();
			Resources.assets.Clear();
			Input.Reset();
			Log.Clear();
			LoadedScenes.Clear();
			OpenedUrls.Clear();
			QuitRequested = false;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Time.deltaTime = 0;
			Time.frameCount = 0;
			SetScreen(1280, 720);
			Random.InitState(0);
			Application.identifier = "com.example.game";
			if (temp != null && temp != persistentDataPath && Directory.Exists(temp)) Directory.Delete(temp, true);
			temp = persistentDataPath == null ? Path.Combine(Path.GetTempPath(), "unity-" + Guid.NewGuid().ToString("N")) : persistentDataPath == temp ? temp : null;
			Application.persistentDataPath = persistentDataPath ?? temp;
			Directory.CreateDirectory(Application.persistentDataPath);
			PlayerPrefs.Load();
			OnReset?.Invoke();
		}

		public static void Frame(float dt = 0.02f) => Engine.Frame(dt);

		public static void Frames(int n, float dt = 0.02f)
		{
			for (int i = 0; i < n; i++) Engine.Frame(dt);
		}

		public static void Run(float seconds, float dt = 0.02f) => Frames((int)Math.Ceiling(seconds / dt - 1e-3), dt);

		public static void RegisterScene(string name, Action build)
		{
			Engine.builders[name] = build;
		}

		public static void LoadScene(string name) => Engine.Load(name);

		// Takes the hierarchy out of the scene: no messages, not found, kept across loads; Instantiate makes live copies.
		public static GameObject Prefab(GameObject go)
		{
			if (!(go.transform.p is null)) go.transform.SetParent(null);
			go.prefab = true;
			Engine.Refresh(go);
			return go;
		}

		public static GameObject NewPrefab(string name)
		{
			var go = new GameObject(name);
			go.prefab = true;
			return go;
		}

		public static void RegisterAsset(string path, Object asset)
		{
			if (asset is GameObject go) Prefab(go);
			Resources.assets[path] = asset;
		}

		public static void Click(Vector2 screenPos)
		{
			Input.mousePosition = screenPos;
			Input.down = true;
		}

		public static void Press(Vector2 screenPos)
		{
			Input.mousePosition = screenPos;
			Input.down = Input.held = true;
		}

		public static void Drag(Vector2 screenPos) => Input.mousePosition = screenPos;

		public static void Release()
		{
			Input.held = false;
		}

		public static void Touch(Vector2 screenPos) => Input.ts = new[] { new Touch { position = screenPos, phase = TouchPhase.Began } };
		public static void PressKey(KeyCode key) => Input.keys.Add(key);

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void PauseApp(bool paused) => Engine.PauseAll(paused);
	}
}
