/*
 * Shows one of five server leaderboards, one tab at a time, and keeps a separate cached list for
 * each tab. Show refreshes at most once per 60 seconds unless forceUpdate is set. When the current
 * tab's list is empty or forced, it downloads that board. Otherwise it replays the cached rows
 * after the scroll animation. Responses are stored for the current tab, then WaitCleanup waits for
 * the old item views to go before ShowLeaderboardItems builds rows, marks the local user and
 * centres the scroll on them. The Tab setter wraps between 1 and 5 and plays the slide-out
 * animation, and canClick blocks OnNext and OnBack until the transition ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class LeaderboardScreen : BaseCanvas
{
	/// <summary>
	/// Number of entries requested from the server for each leaderboard download.
	/// </summary>
	private const int TOTAL_USERS = 70;
	public BaseItemListView memberItemListView;

	public UIScrollView scrollView;
	/// <summary>
	/// Starts far in the past so the first Show always passes the 60-second check: -100000 + 60 is
	/// below any Time.time.
	/// </summary>
	private float _lastUpdateTime = -100000.00000f;
	/// <summary>
	/// Points at whichever of the five per-tab lists is current; CheckCurrentTab sets it and
	/// ShowLeaderboardItems renders it.
	/// </summary>
	private List<LeaderboardDataResponse._LeaderboardData> auxMembers;
	private List<LeaderboardDataResponse._LeaderboardData> highscoreMembers;
	private List<LeaderboardDataResponse._LeaderboardData> winsMembers;
	private List<LeaderboardDataResponse._LeaderboardData> killsMembers;
	private List<LeaderboardDataResponse._LeaderboardData> totalMatchesMembers;
	private List<LeaderboardDataResponse._LeaderboardData> campaignMembers;
	private float checkTime;
	private bool forceUpdate;
	private int tab;
	public UILabel leaderboardName;
	private bool leftAnimSide;
	/// <summary>
	/// When true, WaitCleanup skips the slide-in animation; Show sets it, and the first population
	/// or any tab change clears it.
	/// </summary>
	private bool firstTime;
	/// <summary>
	/// Gates OnNext and OnBack; it is cleared while a tab transition runs and set again once the
	/// slide-in wait ends or a download fails.
	/// </summary>
	private bool canClick;
	public float scrollAnimLegth;

	public override void Start()
	{
		base.Start();
		highscoreMembers = new List<LeaderboardDataResponse._LeaderboardData>();
		winsMembers = new List<LeaderboardDataResponse._LeaderboardData>();
		killsMembers = new List<LeaderboardDataResponse._LeaderboardData>();
		totalMatchesMembers = new List<LeaderboardDataResponse._LeaderboardData>();
		campaignMembers = new List<LeaderboardDataResponse._LeaderboardData>();
		tab = 1;
		CheckCurrentTab();
	}

	void Update()
	{
		if (panel.enabled && Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackClicked();
		}
	}

	public override void Show()
	{
		base.Show();
		// Skips the refresh if the last one was under 60 seconds ago: updated at 30s and shown at
		// 80s gives 90 > 80 and returns, unless forceUpdate is set.
		if (forceUpdate == false && _lastUpdateTime + 60f > Time.time)
		{
			return;
		}
		_lastUpdateTime = Time.time;
		memberItemListView.adapter.Reset();
		leaderboardName.text = Localization.Get("leaderboard_Name_" + tab);


		firstTime = true;
		canClick = true;
		// An empty cached list for the current tab, or a forced update, downloads after a 0.8
		// second delay; otherwise the cached rows are shown after the scroll animation wait.
		if (forceUpdate || GetMemberList().Count == 0)
		{
			forceUpdate = false;
			MonoEx.WaitForSecondsAndDo(this, 0.8f, DownloadLeaderboard);
		}
		else
		{
			StartCoroutine(WaitShowLeaderboardItems());
		}
		enabled = true;
	}

	public override void Hide()
	{
		base.Hide();
		enabled = false;
	}

	public void CacheLeaderboard()
	{
		memberItemListView.adapter.Reset();
	}

	private void OnActionLeaderboardGetMembers(LeaderboardDataResponse action)
	{
		GUIManager.Instance.Loading.HideLoading(Localization.Get("download_leaderboards"));
		if (action.HasErrors == false)
		{
			// Restarts the 60-second window and stores a copy of the response rows under whichever
			// tab is current when the response arrives.
			_lastUpdateTime = Time.time;
			forceUpdate = false;
			SetMemberList(new List<LeaderboardDataResponse._LeaderboardData>(action.Data));
			StartCoroutine(WaitCleanup());
		}
		else
		{
			// On error the tab's cached list stays as it was and clicks are re-enabled so the
			// player can switch tabs.
			GSManager.Instance.CheckErrors(action);
			canClick = true;
		}
	}

	private IEnumerator WaitShowLeaderboardItems()
	{
		yield return new WaitForSeconds(scrollAnimLegth);

		memberItemListView.adapter.Reset();

		ShowLeaderboardItems();
		yield return new WaitForEndOfFrame();
		string side = leftAnimSide ? "left" : "right";
		_animator.Play("leaderboard " + side + " In");
		yield return new WaitForSeconds(scrollAnimLegth);
		canClick = true;
	}


	private IEnumerator WaitCleanup()
	{
		// Polls once per frame until the list view holds no item views, so new rows are populated
		// only after the old ones are gone.
		while (memberItemListView.baseItemViewList.Count > 0)
		{
			yield return 0;
		}
		ShowLeaderboardItems();
		yield return new WaitForEndOfFrame();
		string side = leftAnimSide ? "left" : "right";
		if (firstTime == false)
		{
			_animator.Play("leaderboard " + side + " In");
		}
		firstTime = false;
		yield return new WaitForSeconds(scrollAnimLegth);
		canClick = true;
	}

	private void ShowLeaderboardItems()
	{
		List<LMemberItem> LMemberItems = new List<LMemberItem>();
		LMemberItem var;
		// i is each row's position in the list; userRank stays 0 when the local user is not in the
		// list, which CenterScroll treats as the top.
		var i = 0;
		int userRank = 0;
		leaderboardName.text = Localization.Get("leaderboard_Name_" + tab);
		// Re-points auxMembers at the current tab's list, which SetMemberList may have just
		// replaced with a new object.
		CheckCurrentTab();
		foreach (LeaderboardDataResponse._LeaderboardData data in auxMembers)
		{
			var = new LMemberItem(
				data.UserName,
				(int)data.Rank,
				(int)data.GetNumberValue("score"),
				i);
			var.country = data.Country;
			LMemberItems.Add(var);
			if (UserManager.instance.userId == data.UserId)
			{
				var.isUser = true;
				userRank = (int)data.Rank;
			}
			i++;
		}
		var baseItems = LMemberItems.Cast<BaseItem>().ToList();
		memberItemListView.adapter.Populate(baseItems);
		// The scroll is only adjusted while the panel is enabled.
		if (panel.enabled)
		{
			StartCoroutine(CenterScroll(userRank));
		}
	}

	IEnumerator CenterScroll(int userRank)
	{
		yield return new WaitForSeconds(0.1f);
		// Ranks below 10, including 0 when the user is absent, just reset the view to the top.
		if (userRank < 10)
		{
			scrollView.ResetPosition();
			yield break;
		}
		if (auxMembers == null || auxMembers.Count == 0)
		{
			yield break;
		}
		var firstRank = (int)auxMembers[0].Rank;
		var diff = 0;
		if (userRank > firstRank)
		{
			// Scrolls 35 units per row and keeps the user five rows below the top: first rank 1
			// and user rank 20 give diff 14 and a move of 490.
			diff = userRank - firstRank - 5;
			scrollView.MoveRelative(new Vector3(0, diff * 35));
		}
	}

	public void ChangePlayerName()
	{
		// Only flags the next Show to download the current tab again.
		forceUpdate = true;
	}

	/// <summary>
	/// Tabs 1 to 5 map to the highscore, wins, kills, total matches and campaign lists; any other
	/// value leaves auxMembers unchanged.
	/// </summary>
	void CheckCurrentTab()
	{
		switch (tab)
		{
		case 1:
			auxMembers = highscoreMembers;
			break;
		case 2:
			auxMembers = winsMembers;
			break;
		case 3:
			auxMembers = killsMembers;
			break;
		case 4:
			auxMembers = totalMatchesMembers;
			break;
		case 5:
			auxMembers = campaignMembers;
			break;
		}
	}

	List<LeaderboardDataResponse._LeaderboardData> GetMemberList()
	{
		switch (tab)
		{
		case 1:
			return highscoreMembers;

		case 2:
			return winsMembers;

		case 3:
			return killsMembers;

		case 4:
			return totalMatchesMembers;

		case 5:
			return campaignMembers;

		default:
			return auxMembers;
		}
	}

	void SetMemberList(List<LeaderboardDataResponse._LeaderboardData> list)
	{
		switch (tab)
		{
		case 1:
			highscoreMembers = list;
			break;

		case 2:
			winsMembers = list;
			break;

		case 3:
			killsMembers = list;
			break;

		case 4:
			totalMatchesMembers = list;
			break;

		case 5:
			campaignMembers = list;
			break;
		}
	}

	/// <summary>
	/// Each tab uses its own request type, and every response goes through
	/// OnActionLeaderboardGetMembers.
	/// </summary>
	private void DownloadLeaderboard()
	{
		switch (tab)
		{
		case 1:
			new LeaderboardDataRequest_highscore()
			.SetEntryCount(TOTAL_USERS)
			.Send((response) =>
			{
				OnActionLeaderboardGetMembers(response);
			});
			break;

		case 2:
			new LeaderboardDataRequest_total_wins()
			.SetEntryCount(TOTAL_USERS)
			.Send((response) =>
			{
				OnActionLeaderboardGetMembers(response);
			});
			break;

		case 3:
			new LeaderboardDataRequest_total_kills()
			.SetEntryCount(TOTAL_USERS)
			.Send((response) =>
			{
				OnActionLeaderboardGetMembers(response);
			});
			break;

		case 4:
			new LeaderboardDataRequest_total_matches()
			.SetEntryCount(TOTAL_USERS)
			.Send((response) =>
			{
				OnActionLeaderboardGetMembers(response);
			});
			break;

		case 5:
			new LeaderboardDataRequest_campaignScore()
			.SetEntryCount(TOTAL_USERS)
			.Send((response) =>
			{
				OnActionLeaderboardGetMembers(response);
			});
			break;
		}
	}

	public int Tab
	{
		get
		{
			return tab;
		}
		set
		{
			tab = value;
			// Wraps the tab, so moving forward from 5 goes to 1 and moving back from 1 goes to 5.
			if (tab >= 6)
			{
				tab = 1;
			}
			if (tab < 1)
			{
				tab = 5;
			}
			string side = leftAnimSide ? "left" : "right";
			_animator.Play("leaderboard " + side + " out");
			firstTime = false;
			canClick = false;
			// With no cached data the download starts at once and the old rows are cleared after
			// the slide-out; the response then shows the new rows through WaitCleanup.
			if (GetMemberList().Count == 0)
			{
				DownloadLeaderboard();
				MonoEx.WaitForSecondsAndDo(this, scrollAnimLegth, () =>
				{
					memberItemListView.adapter.Reset();

				});
			}
			else
			{
				StartCoroutine(WaitShowLeaderboardItems());
			}
		}
	}

	public void OnBackClicked()
	{
		Hide();
		GUIManager.Instance.MainMenu.Show();
	}

	public void OnNext()
	{
		if (canClick == false)
		{
			return;
		}
		// Next slides to the right and Back slides to the left; the side chooses which animator
		// states the transition plays.
		leftAnimSide = false;
		Tab++;
	}

	public void OnBack()
	{
		if (canClick == false)
		{
			return;
		}
		leftAnimSide = true;
		Tab--;
	}

	public bool ForceUpdate
	{
		set
		{
			forceUpdate = value;
		}
		get
		{
			return forceUpdate;
		}
	}
}
