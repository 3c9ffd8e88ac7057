// Stand-in for the GameSparks SDK's responses: typed views over the answer's GSData.
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class GSTypedResponse
	{
		internal GSData data;
		public bool HasErrors { get { return data.ContainsKey("error"); } }
		public GSData Errors { get { return data.GetGSData("error"); } }
		public GSData ScriptData { get { return data.GetGSData("scriptData"); } }
	}

	public class AuthenticationResponse : GSTypedResponse { }

	public class AccountDetailsResponse : GSTypedResponse
	{
		public string UserId { get { return data.GetString("userId"); } }
		public string DisplayName { get { return data.GetString("displayName"); } }
		public GSData VirtualGoods { get { return data.GetGSData("virtualGoods"); } }
	}

	public class ChangeUserDetailsResponse : GSTypedResponse { }
	public class ConsumeVirtualGoodResponse : GSTypedResponse { }
	public class LogEventResponse : GSTypedResponse { }

	public class GetDownloadableResponse : GSTypedResponse
	{
		public string Url { get { return data.GetString("url"); } }
	}

	public class ListVirtualGoodsResponse : GSTypedResponse
	{
		public class _VirtualGood
		{
			internal GSData data;
			public string ShortCode { get { return data.GetString("shortCode"); } }
			public long? Currency1Cost { get { return data.GetLong("currency1Cost"); } }
		}
		public IEnumerable<_VirtualGood> VirtualGoods { get { return data.GetGSDataList("virtualGoods").Select(d => new _VirtualGood { data = d }); } }
	}

	public class LeaderboardDataResponse : GSTypedResponse
	{
		public class _LeaderboardData
		{
			internal GSData data;
			public string UserId { get { return data.GetString("userId"); } }
			public string UserName { get { return data.GetString("userName"); } }
			public string Country { get { return data.GetString("country"); } }
			public long? Rank { get { return data.GetLong("rank"); } }
			public long? GetNumberValue(string name) { return data.GetLong(name); }
		}
		public IEnumerable<_LeaderboardData> Data { get { return data.GetGSDataList("data").Select(d => new _LeaderboardData { data = d }); } }
	}
}
