// Stand-in for the GameSparks cloud (stand-in only). Load's JSON: {"available":false (offline),"account":{"userId","displayName","country"},"credits":n,"scriptData":{...},"virtualGoods":[{"shortCode","name","currency1Cost"}],"leaderboards":{"<shortCode>":[{"userId","userName","country","score"}]},"downloadables":{"<shortCode>":"<url>"}}, each key optional.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameSparks.Core
{
	public static class GSServer
	{
		public const string Credits = "credits";
		public static string userId, displayName, country;
		public static Dictionary<string, object> goods, scriptData, leaderboards, downloadables;
		static List<object> catalogue;

		static long started;
		// The server's clock in Unix seconds: the time of the last Reset, run on by the frame driver's real time.
		static long Now() { return started + (long)UnityEngine.Time.realtimeSinceStartup; }

		public static void Reset()
		{
			started = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			GS.Available = GS.Authenticated = true;
			userId = "test-user";
			displayName = "Player";
			country = "US";
			goods = new Dictionary<string, object> { { Credits, 0L } };
			scriptData = new Dictionary<string, object>();
			leaderboards = new Dictionary<string, object>();
			downloadables = new Dictionary<string, object>();
			catalogue = new List<object> { Good(Credits, "Credits", 1), Good("credits_pack_1", "5 Credits", 5), Good("credits_pack_2", "15 Credits", 15), Good("credits_pack_3", "40 Credits", 40) };
		}

		static GSServer() { Reset(); }

		static Dictionary<string, object> Good(string shortCode, string name, long cost)
		{
			return new Dictionary<string, object> { { "shortCode", shortCode }, { "name", name }, { "currency1Cost", cost } };
		}

		public static void Load(string json)
		{
			Reset();
			var d = (Dictionary<string, object>)Tree(JsonDocument.Parse(json).RootElement);
			object v;
			if (d.TryGetValue("account", out v))
			{
				var a = (Dictionary<string, object>)v;
				if (a.ContainsKey("userId")) userId = (string)a["userId"];
				if (a.ContainsKey("displayName")) displayName = (string)a["displayName"];
				if (a.ContainsKey("country")) country = (string)a["country"];
			}
			if (d.TryGetValue("available", out v)) GS.Available = (bool)v;
			if (d.TryGetValue("credits", out v)) goods[Credits] = Convert.ToInt64(v);
			if (d.TryGetValue("scriptData", out v)) scriptData = (Dictionary<string, object>)v;
			if (d.TryGetValue("virtualGoods", out v)) catalogue = (List<object>)v;
			if (d.TryGetValue("leaderboards", out v)) leaderboards = (Dictionary<string, object>)v;
			if (d.TryGetValue("downloadables", out v)) downloadables = (Dictionary<string, object>)v;
		}

		static object Tree(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Tree(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Tree).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? l : (object)e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		internal static Dictionary<string, object> Error(string key, string value)
		{
			return new Dictionary<string, object> { { "error", new Dictionary<string, object> { { key, value } } } };
		}

		static long Held(string shortCode) { object v; return goods.TryGetValue(shortCode, out v) ? Convert.ToInt64(v) : 0; }

		/// <summary>
		/// This always succeeds, with no credentials checked, whereas GameSparks rejects unknown or
		/// wrong sign-in details.
		/// </summary>
		internal static Dictionary<string, object> Authenticate()
		{
			GS.Authenticated = true;
			return new Dictionary<string, object>();
		}

		// The daily bonus script: with a lastLogin, "bonus" is given (added to the credits) only once lastLogin + dayTime has passed, and lastLogin restarts.
		internal static Dictionary<string, object> AccountDetails()
		{
			var data = new Dictionary<string, object>(scriptData);
			if (data.ContainsKey("bonus") && data.ContainsKey("lastLogin"))
			{
				if (Now() < Convert.ToInt64(data["lastLogin"]) + Convert.ToInt64(data["dayTime"]))
					data.Remove("bonus");
				else
				{
					goods[Credits] = Held(Credits) + Convert.ToInt64(data["bonus"]);
					scriptData["lastLogin"] = data["lastLogin"] = Now();
				}
			}
			return new Dictionary<string, object> {
				{ "userId", userId }, { "displayName", displayName },
				{ "virtualGoods", new Dictionary<string, object>(goods) },
				{ "scriptData", data } };
		}

		internal static Dictionary<string, object> ChangeDisplayName(string name)
		{
			foreach (var board in leaderboards.Values)
				foreach (Dictionary<string, object> e in (List<object>)board)
					if ((string)e["userId"] != userId && string.Equals((string)e["userName"], name, StringComparison.OrdinalIgnoreCase))
						return Error("USERNAME", "TAKEN");
			displayName = name;
			foreach (var board in leaderboards.Values)
				foreach (Dictionary<string, object> e in (List<object>)board)
					if ((string)e["userId"] == userId) e["userName"] = name;
			return new Dictionary<string, object>();
		}

		internal static Dictionary<string, object> Consume(string shortCode, long quantity)
		{
			if (Held(shortCode) < quantity) return Error("qty", "INSUFFICIENT");
			goods[shortCode] = Held(shortCode) - quantity;
			return new Dictionary<string, object>();
		}

		/// <summary>
		/// This returns the fixed catalogue from Reset, or Load's list, not the goods configured
		/// for the game on GameSparks.
		/// </summary>
		internal static Dictionary<string, object> ListVirtualGoods()
		{
			return new Dictionary<string, object> { { "virtualGoods", catalogue.ToList() } };
		}

		internal static Dictionary<string, object> Downloadable(string shortCode)
		{
			object url;
			if (!downloadables.TryGetValue(shortCode, out url)) return Error("shortCode", "INVALID");
			return new Dictionary<string, object> { { "shortCode", shortCode }, { "url", url } };
		}

		// The game's custom events; any other event posts each of its number attributes to the leaderboard of that name (best kept).
		internal static Dictionary<string, object> LogEvent(string eventKey, Dictionary<string, object> attributes)
		{
			var result = new Dictionary<string, object>();
			if (eventKey == "finishCampaign" || eventKey == "videoReward")
			{
				goods[Credits] = Held(Credits) + 1;
				result["addCreditsResult"] = true;
			}
			else if (eventKey == "ConsumeCredits")
				goods[Credits] = Math.Max(0, Held(Credits) - Convert.ToInt64(attributes["creditAmount"]));
			else
			{
				foreach (var a in attributes) Post(a.Key, Convert.ToInt64(a.Value));
				return new Dictionary<string, object>();
			}
			result[Credits] = Held(Credits);
			return new Dictionary<string, object> { { "scriptData", result } };
		}

		/// <summary>
		/// This keeps only each player's highest score, whereas a GameSparks leaderboard combines
		/// posted values however that leaderboard is configured.
		/// </summary>
		static void Post(string board, long score)
		{
			object list;
			if (!leaderboards.TryGetValue(board, out list)) leaderboards[board] = list = new List<object>();
			var entry = ((List<object>)list).Cast<Dictionary<string, object>>().FirstOrDefault(e => (string)e["userId"] == userId);
			if (entry == null) ((List<object>)list).Add(entry = new Dictionary<string, object> { { "userId", userId }, { "score", score } });
			else if (Convert.ToInt64(entry["score"]) < score) entry["score"] = score;
			entry["userName"] = displayName;
			entry["country"] = country;
		}

		// Entries by score, highest first, ranked from 1.
		internal static Dictionary<string, object> LeaderboardData(string shortCode, long entryCount)
		{
			object list;
			var data = new List<object>();
			if (leaderboards.TryGetValue(shortCode, out list))
				foreach (var e in ((List<object>)list).Cast<Dictionary<string, object>>().OrderByDescending(e => Convert.ToInt64(e["score"])).Take((int)entryCount))
					data.Add(new Dictionary<string, object>(e) { { "rank", (long)data.Count + 1 } });
			return new Dictionary<string, object> { { "leaderboardShortCode", shortCode }, { "data", data } };
		}
	}
}
