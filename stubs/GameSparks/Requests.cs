// Stand-in for the GameSparks SDK's requests (and the game's generated LogEventRequest_*/LeaderboardDataRequest_*), answered by GSServer at once.
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
	public abstract class GSTypedRequest<TResponse> where TResponse : GSTypedResponse, new()
	{
		internal abstract Dictionary<string, object> Answer();

		public void Send(Action<TResponse> callback)
		{
			// Unlike the SDK, which calls back once the server's reply arrives, the callback here
			// runs before Send returns.
			var data = !GS.Available ? GSServer.Error("error", "timeout") : Answer();
			var response = new TResponse { data = new GSData(data) };
			if (callback != null) callback(response);
		}
	}

	public class DeviceAuthenticationRequest : GSTypedRequest<AuthenticationResponse>
	{
		internal override Dictionary<string, object> Answer() { return GSServer.Authenticate(); }
	}

	public class AccountDetailsRequest : GSTypedRequest<AccountDetailsResponse>
	{
		internal override Dictionary<string, object> Answer() { return GSServer.AccountDetails(); }
	}

	public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsResponse>
	{
		string name;
		public ChangeUserDetailsRequest SetDisplayName(string displayName) { name = displayName; return this; }
		internal override Dictionary<string, object> Answer() { return GSServer.ChangeDisplayName(name); }
	}

	public class ConsumeVirtualGoodRequest : GSTypedRequest<ConsumeVirtualGoodResponse>
	{
		long quantity;
		string shortCode;
		public ConsumeVirtualGoodRequest SetQuantity(long quantity) { this.quantity = quantity; return this; }
		public ConsumeVirtualGoodRequest SetShortCode(string shortCode) { this.shortCode = shortCode; return this; }
		internal override Dictionary<string, object> Answer() { return GSServer.Consume(shortCode, quantity); }
	}

	public class ListVirtualGoodsRequest : GSTypedRequest<ListVirtualGoodsResponse>
	{
		internal override Dictionary<string, object> Answer() { return GSServer.ListVirtualGoods(); }
	}

	public class GetDownloadableRequest : GSTypedRequest<GetDownloadableResponse>
	{
		string shortCode;
		public GetDownloadableRequest SetShortCode(string shortCode) { this.shortCode = shortCode; return this; }
		internal override Dictionary<string, object> Answer() { return GSServer.Downloadable(shortCode); }
	}

	public abstract class LogEventRequest : GSTypedRequest<LogEventResponse>
	{
		readonly string eventKey;
		protected readonly Dictionary<string, object> attributes = new Dictionary<string, object>();
		protected LogEventRequest(string eventKey) { this.eventKey = eventKey; }
		internal override Dictionary<string, object> Answer() { return GSServer.LogEvent(eventKey, attributes); }
	}

	public class LogEventRequest_finishCampaign : LogEventRequest { public LogEventRequest_finishCampaign() : base("finishCampaign") { } }
	public class LogEventRequest_videoReward : LogEventRequest { public LogEventRequest_videoReward() : base("videoReward") { } }
	public class LogEventRequest_ConsumeCredits : LogEventRequest
	{
		public LogEventRequest_ConsumeCredits() : base("ConsumeCredits") { }
		public LogEventRequest_ConsumeCredits Set_creditAmount(long value) { attributes["creditAmount"] = value; return this; }
	}

	public class LogEventRequest_postScore : LogEventRequest
	{
		public LogEventRequest_postScore() : base("postScore") { }
		public LogEventRequest_postScore Set_highscore(long value) { attributes["highscore"] = value; return this; }
		public LogEventRequest_postScore Set_total_wins(long value) { attributes["total_wins"] = value; return this; }
		public LogEventRequest_postScore Set_total_kills(long value) { attributes["total_kills"] = value; return this; }
		public LogEventRequest_postScore Set_total_matches(long value) { attributes["total_matches"] = value; return this; }
	}

	public abstract class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataResponse>
	{
		readonly string shortCode;
		long entryCount = int.MaxValue;
		protected LeaderboardDataRequest(string shortCode) { this.shortCode = shortCode; }
		public LeaderboardDataRequest SetEntryCount(long entryCount) { this.entryCount = entryCount; return this; }
		internal override Dictionary<string, object> Answer() { return GSServer.LeaderboardData(shortCode, entryCount); }
	}

	public class LeaderboardDataRequest_highscore : LeaderboardDataRequest { public LeaderboardDataRequest_highscore() : base("highscore") { } }
	public class LeaderboardDataRequest_total_wins : LeaderboardDataRequest { public LeaderboardDataRequest_total_wins() : base("total_wins") { } }
	public class LeaderboardDataRequest_total_kills : LeaderboardDataRequest { public LeaderboardDataRequest_total_kills() : base("total_kills") { } }
	public class LeaderboardDataRequest_total_matches : LeaderboardDataRequest { public LeaderboardDataRequest_total_matches() : base("total_matches") { } }
	public class LeaderboardDataRequest_campaignScore : LeaderboardDataRequest { public LeaderboardDataRequest_campaignScore() : base("campaignScore") { } }
}
