// Stand-in for Unity's scene loading, Application and Screen (UnityEngine): loads run the host's scene builders.
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
		public static Scene GetActiveScene() => new Scene { name = Engine.scene };
	}
}

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public bool isDone { get; private set; }
		public float progress { get; internal set; }

		internal void Done()
		{
			isDone = true;
			progress = 1;
		}
	}

	public static class Application
	{
		public static string loadedLevelName => Engine.scene;
		public static string persistentDataPath { get; internal set; }
		public static string identifier { get; set; } = "com.example.game";
		/// <summary>
		/// version is fixed at 1.0 here; Unity returns the version set in the player settings.
		/// </summary>
		public static string version { get; } = "1.0";
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var a = new AsyncOperation { scene = name };
			Engine.asyncs.Add(a);
			return a;
		}

		public static void OpenURL(string url)
		{
			Host.OpenedUrls.Add(url);
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit()
		{
			Host.QuitRequested = true;
			Debug.Log("Application.Quit");
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}
}
