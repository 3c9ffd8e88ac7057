// Stand-in for the GameSparks SDK's requests (and the game's generated LogEventRequest_*/LeaderboardDataRequest_*), answered by GSServer at once.
using System;
using System.Collections.Generic;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Api.Requests
{
	public abstract class GSTypedRequest<TRequest, TResponse> where TRequest : GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse, new()
	{
		internal virtual bool authenticating { get { return false; } }
		internal abstract Dictionary<string, object> Answer();

		public void Send(Action<TResponse> callback)
		{
			var data = !GS.Available ? GSServer.Error("error", "timeout")
				: !GS.Authenticated && !authenticating ? GSServer.Error("authentication", "NOTAUTHORIZED")
				: Answer();
			var response = new TResponse { data = new GSData(data) };
			if (callback != null) callback(response);
		}
	}

	public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
	{
		internal override bool authenticating { get { return true; } }
		internal override Dictionary<string, object> Answer() { return GSServer.Authenticate(); }
	}

	public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
	{
		internal override Dictionary<string, object> Answer() { return GSServer.AccountDetails(); }
	}

	public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsRequest, ChangeUserDetailsResponse>
	{
		string name;
		public ChangeUserDetailsRequest SetDisplayName(string displayName) { name = displayName; return this; }
		internal override Dictionary<string, object> Answer() { return GSServer.ChangeDisplayName(name); }
	}

	public class ConsumeVirtualGoodRequest : GSTypedRequest<ConsumeVirtualGoodRequest, ConsumeVirtualGoodResponse>
	{
		long quantity;
		string shortCode;
		public ConsumeVirtualGoodRequest SetQuantity(long quantity) { this.quantity = quantity; return this; }
		public ConsumeVirtualGoodRequest SetShortCode(string shortCode) { this.shortCode = shortCode; return this; }
		internal override Dictionary<string, object> Answer() { return GSServer.Consume(shortCode, quantity); }
	}

	public class ListVirtualGoodsRequest : GSTypedRequest<ListVirtualGoodsRequest, ListVirtualGoodsResponse>
	{
		internal override Dictionary<string, object> Answer() { return GSServer.ListVirtualGoods(); }
	}

	public class GetDownloadableRequest : GSTypedRequest<GetDownloadableRequest, GetDownloadableResponse>
	{
		string shortCode;
		public GetDownloadableRequest SetShortCode(string shortCode) { this.shortCode = shortCode; return this; }
		internal override Dictionary<string, object> Answer() { return GSServer.Downloadable(shortCode); }
	}

	public abstract class LogEventRequest<TRequest> : GSTypedRequest<TRequest, LogEventResponse> where TRequest : LogEventRequest<TRequest>
	{
		readonly string eventKey;
		internal readonly Dictionary<string, object> attributes = new Dictionary<string, object>();
		protected LogEventRequest(string eventKey) { this.eventKey = eventKey; }
		internal TRequest Set(string name, object value) { attributes[name] = value; return (TRequest)this; }
		internal override Dictionary<string, object> Answer() { return GSServer.LogEvent(eventKey, attributes); }
	}

	public class LogEventRequest_finishCampaign : LogEventRequest<LogEventRequest_finishCampaign> { public LogEventRequest_finishCampaign() : base("finishCampaign") { } }
	public class LogEventRequest_videoReward : LogEventRequest<LogEventRequest_videoReward> { public LogEventRequest_videoReward() : base("videoReward") { } }
	public class LogEventRequest_ConsumeCredits : LogEventRequest<LogEventRequest_ConsumeCredits>
	{
		public LogEventRequest_ConsumeCredits() : base("ConsumeCredits") { }
		public LogEventRequest_ConsumeCredits Set_creditAmount(long value) { return Set("creditAmount", value); }
	}

	public class LogEventRequest_postScore : LogEventRequest<LogEventRequest_postScore>
	{
		public LogEventRequest_postScore() : base("postScore") { }
		public LogEventRequest_postScore Set_highscore(long value) { return Set("highscore", value); }
		public LogEventRequest_postScore Set_total_wins(long value) { return Set("total_wins", value); }
		public LogEventRequest_postScore Set_total_kills(long value) { return Set("total_kills", value); }
		public LogEventRequest_postScore Set_total_matches(long value) { return Set("total_matches", value); }
	}

	public abstract class LeaderboardDataRequest<TRequest> : GSTypedRequest<TRequest, LeaderboardDataResponse> where TRequest : LeaderboardDataRequest<TRequest>
	{
		readonly string shortCode;
		long entryCount = long.MaxValue;
		protected LeaderboardDataRequest(string shortCode) { this.shortCode = shortCode; }
		public TRequest SetEntryCount(long entryCount) { this.entryCount = entryCount; return (TRequest)this; }
		internal override Dictionary<string, object> Answer() { return GSServer.LeaderboardData(shortCode, entryCount); }
	}

	public class LeaderboardDataRequest_highscore : LeaderboardDataRequest<LeaderboardDataRequest_highscore> { public LeaderboardDataRequest_highscore() : base("highscore") { } }
	public class LeaderboardDataRequest_total_wins : LeaderboardDataRequest<LeaderboardDataRequest_total_wins> { public LeaderboardDataRequest_total_wins() : base("total_wins") { } }
	public class LeaderboardDataRequest_total_kills : LeaderboardDataRequest<LeaderboardDataRequest_total_kills> { public LeaderboardDataRequest_total_kills() : base("total_kills") { } }
	public class LeaderboardDataRequest_total_matches : LeaderboardDataRequest<LeaderboardDataRequest_total_matches> { public LeaderboardDataRequest_total_matches() : base("total_matches") { } }
	public class LeaderboardDataRequest_campaignScore : LeaderboardDataRequest<LeaderboardDataRequest_campaignScore> { public LeaderboardDataRequest_campaignScore() : base("campaignScore") { } }
}
