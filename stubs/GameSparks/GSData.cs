// Stand-in for the GameSparks SDK's core: GS (service state) and GSData (a response's JSON object).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameSparks.Core
{
	public static class GS
	{
		/// <summary>
		/// These are settable and true from the start here; in the GameSparks SDK both are
		/// read-only and follow the live connection and sign-in.
		/// </summary>
		public static bool Available { get; set; } = true;
		public static bool Authenticated { get; set; } = true;
	}

	public class GSData
	{
		public GSData(IDictionary<string, object> data) { BaseData = data; }
		public IDictionary<string, object> BaseData { get; private set; }

		object Get(string key) { object v; BaseData.TryGetValue(key, out v); return v; }
		public bool ContainsKey(string key) { return BaseData.ContainsKey(key); }
		public string GetString(string key) { var v = Get(key); return v == null ? null : Convert.ToString(v); }
		public int? GetInt(string key) { var v = Get(key); return v == null ? (int?)null : Convert.ToInt32(v); }
		public long? GetLong(string key) { var v = Get(key); return v == null ? (long?)null : Convert.ToInt64(v); }
		public bool? GetBoolean(string key) { var v = Get(key); return v == null ? (bool?)null : Convert.ToBoolean(v); }
		public GSData GetGSData(string key) { var v = Get(key) as IDictionary<string, object>; return v == null ? null : new GSData(v); }
		public List<GSData> GetGSDataList(string key)
		{
			var v = Get(key) as IEnumerable<object>;
			return v == null ? null : v.Select(o => new GSData((IDictionary<string, object>)o)).ToList();
		}
	}
}
