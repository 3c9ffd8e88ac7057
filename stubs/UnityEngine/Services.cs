// Stand-in for the Unity engine: Unity Analytics (kept events) and Unity Ads (plain ad service).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static List<(string name, IDictionary<string, object> data)> events = new List<(string, IDictionary<string, object>)>();
		public static void CustomEvent(string name, IDictionary<string, object> data)
		{
			events.Add((name, data));
			Debug.Log("Analytics: " + name + " " + string.Join(", ", (data ?? new Dictionary<string, object>()).Select(kv => kv.Key + "=" + kv.Value)));
		}
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public enum DebugLevel { ERROR, INFO }
		public static bool ready;
		public static ShowResult nextResult = ShowResult.Finished;
		public static DebugLevel debugLevel;
		public static bool isSupported = true;
		public static void Initialize(string gameId) { Debug.Log("Advertisement.Initialize " + gameId); }
		/// <summary>
		/// The zone is ignored: one flag answers for every placement, where Unity Ads tracks
		/// readiness per placement.
		/// </summary>
		public static bool IsReady(string zone) { return ready; }
		public static void Show(string zone, ShowOptions options)
		{
			Debug.Log("Advertisement.Show " + zone);
			// Showing an ad uses it up.
			ShowResult result = ready ? nextResult : ShowResult.Failed;
			ready = false;
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
