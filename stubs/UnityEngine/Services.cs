// Stand-in for Unity Analytics and Social (UnityEngine): nothing is sent; each call is recorded for the host and logged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult
	{
		Ok,
		TooManyItems,
		InvalidData
	}

	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			// Unity rejects an unnamed event and more than ten parameters.
			if (string.IsNullOrEmpty(customEventName))
			{
				return AnalyticsResult.InvalidData;
			}
			if (eventData != null && eventData.Count > 10)
			{
				return AnalyticsResult.TooManyItems;
			}
			Records.Analytics.Add((customEventName, eventData));
			Debug.Log("Analytics " + customEventName + " " + string.Join(", ", (eventData ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)));
			return AnalyticsResult.Ok;
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static void ShowLeaderboardUI() => Report("leaderboard UI");

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Report("progress " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
			callback?.Invoke(true);
		}

		static void Report(string what)
		{
			Records.Social.Add(what);
			Debug.Log("Social " + what);
		}
	}
}
