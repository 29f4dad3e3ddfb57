// Stand-in for Unity's Debug (UnityEngine): every line goes to Host.Log (and the console when Host.Echo is on).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static string S(object m) => m?.ToString() ?? "Null";
		public static void Log(object message) => Host.Write(S(message));
		public static void LogWarning(object message) => Host.Write("Warning: " + S(message));
		public static void LogError(object message) => Host.Write("Error: " + S(message));
		public static void LogException(Exception exception) => Host.Write("Exception: " + exception);
	}
}
