/*
 * Tests the menus by booting with a JSON state that sets server credits, scriptData, leaderboards
 * and catalogue. Between commands they also change GSServer, GS.Available and Advertisement
 * fields. Restart keeps the same prefs folder, so the start-up tests can check what is saved while
 * offline and what is sent once the server answers. Held reads the server's credit count, while
 * creditsHandler.Credits and creditsInfo show the client's view, and several tests compare the
 * two.
 */
using System;
using System.Globalization;
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The menus: start-up credits, daily bonus, leaderboards, store, settings.
public class MenuTests : GameTest
{
	static GUIManager Gui { get { return GUIManager.Instance; } }
	/// <summary>
	/// Convert.ToInt32 accepts the long values the tests store, such as 5L and 0L.
	/// </summary>
	static int Held { get { return Convert.ToInt32(GSServer.goods["credits"]); } }

	static void StartCampaign()
	{
		// Starting a campaign spends one credit, as the drop from 7 to 6 in the start-up test
		// shows.
		Do("click MainMenu OnCampaignClicked", "wait 1", "click Campaign OnNextClicked");
	}

	[Fact]
	public void StartUpShowsAccountCreditsThenSavedOnesOfflineAndSendsOfflineSpends()
	{
		Boot("{\"credits\":7}");
		Assert.StartsWith("[MainMenu]\n  7", Shown());
		// Offline, the saved 7 is shown. A campaign then spends one credit offline, and the 6
		// survives a restart.
		Restart("{\"available\":false}");
		Assert.Equal("7", Gui.MainMenu.creditsInfo.text);
		StartCampaign();
		Assert.Equal(6, GSManager.Instance.creditsHandler.Credits);
		Restart("{\"available\":false}");
		Assert.Equal("6", Gui.MainMenu.creditsInfo.text);
		// Back online with the account still at 7, the server drops to 6, so the offline spend is
		// sent. A later start with 6 keeps it at 6 rather than spending again.
		Restart("{\"credits\":7}");
		Assert.Equal(6, Held);
		Assert.Equal("6", Gui.MainMenu.creditsInfo.text);
		Restart("{\"credits\":6}");
		Assert.Equal(6, Held);
	}

	[Fact]
	public void OnlineSpendRereadsTheAccountAndAnInsufficientBalanceEmptiesIt()
	{
		Boot("{\"credits\":2}");
		// The server holds 5 though start-up saw 2, so a spend rereads the account and leaves 4.
		GSServer.goods["credits"] = 5L;
		StartCampaign();
		Assert.Equal(4, Held);
		Assert.Equal("4", Gui.MainMenu.creditsInfo.text);

		Boot("{\"credits\":2}");
		// With 0 on the server the spend fails, and the client's count is set to 0.
		GSServer.goods["credits"] = 0L;
		StartCampaign();
		Assert.Equal(0, GSManager.Instance.creditsHandler.Credits);
	}

	static string BonusState(int dueIn, string bonus)
	{
		// lastLogin is set one day minus dueIn seconds ago, so with dayTime 86400 the bonus falls
		// due in dueIn seconds. For example, dueIn 3 gives now - 86397.
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		return "{\"credits\":3,\"scriptData\":{\"lastLogin\":" + (now - 86400 + dueIn) + ",\"dayTime\":86400,\"timeLimit\":1,\"awayTimeBonus\":1," + bonus + "}}";
	}

	[Fact]
	public void BonusCountsDownThenClaimShowsRewardAndCoinAnimation()
	{
		Boot(BonusState(3, "\"bonus\":5"));
		var bonus = BonusWidget.instance;
		Assert.Contains("Next bonus in 00:00:0", Shown());
		Assert.False(bonus.claimButton.activeSelf);
		Do("wait 4");
		Assert.Contains("Claim bonus", Shown());
		// Claiming shows the reward of 5 and hides the menu panel. The credits text stays 3 until
		// the coin animation runs.
		Do("click BonusWidget OnClaimBonus");
		Assert.StartsWith("[Reward]\n  5", Shown());
		Assert.False(Gui.MainMenu.panel.enabled);
		Assert.Equal("3", Gui.MainMenu.creditsInfo.text);
		Do("click Reward OnStopClicked", "wait 1");
		Assert.True(Gui.Reward.firewoksFX.activeSelf);
		Assert.True(Gui.Reward.coinsFX[1].activeSelf);
		Assert.False(Gui.Reward.stopBt.isEnabled);
		// After the reward closes, coin 4 shows a second later. After 3 s more, both the text and
		// the server read 8 (3 + 5), and the countdown restarts near a full day.
		Do("wait 4");
		Assert.Contains("[MainMenu]", Shown());
		Assert.DoesNotContain("[Reward]", Shown());
		Do("wait 1");
		Assert.True(Gui.MainMenu.coins[4].activeSelf);
		Do("wait 3");
		Assert.Equal("8", Gui.MainMenu.creditsInfo.text);
		Assert.Equal(8, Held);
		Assert.Contains("Next bonus in 23:59:", Shown());
	}

	[Fact]
	public void AwayBonusAtStartUpReplacesDailyAndFailBonusShowsCherry()
	{
		// bonusAway 10 is shown in place of bonus 1 and plays coin effect 2 without the cherry.
		Boot("{\"scriptData\":{\"bonus\":1,\"bonusAway\":10}}");
		Assert.StartsWith("[Reward]\n  10", Shown());
		Do("click Reward OnStopClicked", "wait 1");
		Assert.True(Gui.Reward.coinsFX[2].activeSelf);
		Assert.False(Gui.Reward.cherryFX.activeSelf);

		// A bonus of -1 shows the fail panel, then the cherry effect, and leaves wonPackId at -1.
		Boot("{\"scriptData\":{\"bonus\":-1}}");
		Assert.True(Gui.Reward.fail.activeSelf);
		Assert.False(Gui.Reward.reward.activeSelf);
		Do("click Reward OnStopClicked", "wait 5");
		Assert.True(Gui.Reward.cherryFX.activeSelf);
		Assert.Equal(-1, Gui.MainMenu.wonPackId);
		Assert.StartsWith("[MainMenu]", Shown());
	}

	[Fact]
	public void ClaimTooEarlyOrOfflineKeepsTheMenu()
	{
		// Claiming 100 s early keeps the menu and the 3 credits. Offline, it shows the server
		// error without Loading or Reward.
		Boot(BonusState(100, "\"bonus\":5"));
		Do("click BonusWidget OnClaimBonus");
		Assert.StartsWith("[MainMenu]", Shown());
		Assert.Contains("Next bonus in 00:01:", Shown());
		Assert.Equal(3, Held);
		GS.Available = false;
		Do("click BonusWidget OnClaimBonus");
		Assert.Contains("The server does not answer", Shown());
		Assert.DoesNotContain("[Loading]", Shown());
		Assert.DoesNotContain("[Reward]", Shown());
	}

	// Highscore: 75 entries, the player 41st; wins: 3 entries; campaign: 2.
	static string Boards()
	{
		// Scores run top, top - 1, and so on. Entry 40 is the player, entry 3 has a long name, and
		// even entries are US while odd are BR. For highscore, entry 40 scores 1000 - 40 = 960 and
		// ranks 41.
		Func<int, int, string> board = (n, top) => "[" + string.Join(",", Enumerable.Range(0, n).Select(i =>
			"{\"userId\":\"" + (i == 40 ? "test-user" : "u" + i) + "\",\"userName\":\"" + (i == 3 ? "A name longer than eighteen" : "P" + i)
			+ "\",\"country\":\"" + (i % 2 == 0 ? "US" : "BR") + "\",\"score\":" + (top - i) + "}")) + "]";
		return "{\"leaderboards\":{\"highscore\":" + board(75, 1000) + ",\"total_wins\":" + board(3, 10) + ",\"campaignScore\":" + board(2, 50) + "}}";
	}

	static LMemberItemView[] Rows()
	{
		return Gui.Leaderboard.memberItemListView.baseItemViewList.Cast<LMemberItemView>().ToArray();
	}

	[Fact]
	public void LeaderboardShowsTheHighscoreRowsAndCentresOnThePlayer()
	{
		Boot(Boards());
		var start = Gui.Leaderboard.scrollView.transform.localPosition.y;
		Do("click MainMenu OnLeaderboardsClicked", "wait 1");
		Assert.Contains("Total score", Shown());
		var rows = Rows();
		// Only 70 of the 75 highscore entries become rows, and names are cut to 18 characters.
		Assert.Equal(70, rows.Length);
		Assert.Equal("A name longer than", rows[3].nameLB.text);
		Assert.Equal(new[] { "41", "960" }, new[] { rows[40].rankLB.text, rows[40].scoreLB.text });
		// The player's row is green and the next row is gray.
		Assert.Equal(Color.green, rows[40].background.color);
		Assert.Equal(Color.gray, rows[41].background.color);
		Assert.Equal("Sprites/BR", rows[1].country.sprite2D.name);
		// The view scrolls 35 per row to keep the player's row five below the top: (41 - 1 - 5) *
		// 35 = 1225 above the start.
		Assert.Equal(start + (41 - 1 - 5) * 35, Gui.Leaderboard.scrollView.transform.localPosition.y);
		Do("click Leaderboard OnNext", "wait 1");
		Assert.Contains("Wins", Shown());
		Assert.Equal(3, Rows().Length);
		Do("click Leaderboard OnBackClicked");
		Assert.StartsWith("[MainMenu]", Shown());
	}

	[Fact]
	public void TabsWrapAndASecondShowReusesTheListUnlessTheNameChanged()
	{
		Boot(Boards());
		// Back from the first tab wraps to Campaign, and Next from Campaign wraps to Total score.
		Do("click MainMenu OnLeaderboardsClicked", "wait 1", "click Leaderboard OnBack", "wait 1");
		Assert.Contains("Campaign", Shown());
		Assert.Equal(2, Rows().Length);
		Do("click Leaderboard OnNext", "wait 1");
		Assert.Contains("Total score", Shown());
		Assert.Equal(70, Rows().Length);
		Do("key Escape");
		// With highscore removed on the server, a second show still lists the 70 rows it already
		// has. After ChangePlayerName the list is fetched again and comes back empty.
		GSServer.leaderboards.Remove("highscore");
		Do("click MainMenu OnLeaderboardsClicked", "wait 1");
		Assert.Equal(70, Rows().Length);
		Do("click Leaderboard OnBackClicked");
		Gui.Leaderboard.ChangePlayerName();
		Do("click MainMenu OnLeaderboardsClicked", "wait 1");
		Assert.Empty(Rows());
	}

	[Fact]
	public void AfterACachedShowOrAFailedTabDownloadTheNextTabSlidesInAndTheArrowsWork()
	{
		Boot(Boards());
		// After a second show 61 s later, Next still loads Wins and plays the right-in slide.
		Do("click MainMenu OnLeaderboardsClicked", "wait 1", "key Escape", "wait 61", "click MainMenu OnLeaderboardsClicked", "wait 1");
		Do("click Leaderboard OnNext", "wait 1");
		Assert.Equal(3, Rows().Length);
		Assert.True(Gui.Leaderboard._animator.GetCurrentAnimatorStateInfo(0).IsName("leaderboard right In"));

		// A Next that fails while offline, followed by one online, ends on Tab 4.
		GS.Available = false;
		Do("click Leaderboard OnNext", "wait 1");
		GS.Available = true;
		Do("click Leaderboard OnNext", "wait 1");
		Assert.Equal(4, Gui.Leaderboard.Tab);
	}

	[Fact]
	public void FailedLeaderboardDownloadShowsTheError()
	{
		// Offline, opening the leaderboard shows the server error and no rows.
		Boot("{\"available\":false}");
		Do("click MainMenu OnLeaderboardsClicked", "wait 1");
		Assert.Contains("[ErrorDialog]\n  Warning\n  The server does not answer", Shown());
		Assert.Empty(Rows());
	}

	static string OpenStore()
	{
		Do("click StoreScreen Show", "click MainMenu Hide", "wait 1");
		return Shown();
	}

	[Fact]
	public void StorePacksComeFromTheCatalogueAndAFinishedAdGivesOneCredit()
	{
		// The catalogue lists packs 1 and 3, and the store shows 6, 15 and 50 credits.
		Boot("{\"credits\":2,\"virtualGoods\":[{\"shortCode\":\"credits_pack_1\",\"currency1Cost\":6},{\"shortCode\":\"credits_pack_3\",\"currency1Cost\":50}]}");
		var shown = OpenStore();
		Assert.Contains("6 credits\n  15 credits\n  50 credits", shown);
		// Clicking pack 1 leaves the server credits at 2 and no Loading screen.
		Do("click StoreScreen OnPack1Clicked", "wait 1");
		Assert.DoesNotContain("[Loading]", Shown());
		Assert.Equal(2, Held);
		// A finished ad adds one credit on both server and client and sets wonPackId to 0. The
		// next watch reports no video.
		Advertisement.ready = true;
		Do("click StoreScreen OnWatchClicked");
		Assert.Equal(3, Held);
		Assert.Equal(3, GSManager.Instance.creditsHandler.Credits);
		Assert.Equal(0, Gui.MainMenu.wonPackId);
		Assert.Contains("You won a credit", Shown());
		Do("click ErrorDialog OnYesClicked", "click StoreScreen OnWatchClicked");
		Assert.Equal(3, Held);
		Assert.Contains("No video available now", Shown());
		Do("click ErrorDialog OnYesClicked", "click StoreScreen OnBackClicked");
		Assert.StartsWith("[MainMenu]", Shown());
		// The menu's credits text shows the new 3 only after the wait.
		Do("wait 3");
		Assert.Equal("3", Gui.MainMenu.creditsInfo.text);
	}

	[Fact]
	public void VideoErrorsAndASkippedAdGiveNothing()
	{
		OpenStore();
		// Unsupported videos and a not-ready ad each show an error. A skipped ad adds no credit
		// and shows no dialog.
		Advertisement.isSupported = false;
		Do("click StoreScreen OnWatchClicked");
		Assert.Contains("Videos are not supported", Shown());
		Advertisement.isSupported = true;
		Do("click StoreScreen OnWatchClicked");
		Assert.Contains("No video available now", Shown());
		Do("click ErrorDialog OnYesClicked");
		Advertisement.ready = true;
		Advertisement.nextResult = ShowResult.Skipped;
		Do("click StoreScreen OnWatchClicked");
		Assert.Equal(0, Held);
		Assert.DoesNotContain("[ErrorDialog]", Shown());
	}

	static void OpenSettings()
	{
		Do("click MainMenu Hide", "click Settings Show");
	}

	[Fact]
	public void SettingsSwitchesAreKeptAndLanguageChangesTexts()
	{
		// Sound and music start on. The clicks turn them off and push on, and the restart keeps
		// all three.
		OpenSettings();
		Assert.True(Gui.Settings.soundToggle.value && Gui.Settings.musicToggle.value);
		Do("click Settings OnSoundClicked", "click Settings OnMusicClicked", "click Settings OnPushClicked");
		Assert.True(PushNotificationsController.Instance.pushEnabled);
		Restart(null);
		Assert.True(SoundManager.Instance.isSoundFXDisabled && SoundManager.Instance.isMusicDisabled);
		Assert.False(Gui.Settings.soundToggle.value || Gui.Settings.musicToggle.value);
		OpenSettings();
		Assert.True(Gui.Settings.pnToggle.value);
		// Brazil switches the culture to pt-BR and the leaderboard text to Portuguese, and English
		// switches both back.
		Do("click Settings OnPushClicked", "click Settings OnBrazil");
		Assert.False(PushNotificationsController.Instance.pushEnabled);
		Assert.Equal("pt-BR", CultureInfo.CurrentCulture.Name);
		Do("click Settings OnBackToMenuClicked", "click MainMenu OnLeaderboardsClicked", "wait 1");
		Assert.Contains("Pontuação total", Shown());
		Do("click Leaderboard OnBackClicked");
		OpenSettings();
		Do("click Settings OnEnglish");
		Assert.Equal("en-US", CultureInfo.CurrentCulture.Name);
		Assert.Equal("Total score", Localization.Get("leaderboard_Name_1"));
		Do("click Settings OnBackToMenuClicked");
		Assert.StartsWith("[MainMenu]", Shown());
		Assert.DoesNotContain("[Settings]", Shown());
	}

	[Fact]
	public void ChangeNameSendsValidNamesAndReopensOnErrors()
	{
		Boot("{\"leaderboards\":{\"highscore\":[{\"userId\":\"u2\",\"userName\":\"Rival\",\"country\":\"BR\",\"score\":5}]}}");
		OpenSettings();
		// a! is rejected as invalid, and Rival, a name on the booted highscore board, is reported
		// taken.
		Do("click Settings OnChangeName", "click ChangeNameDialog/nameInput set_value a!", "click ChangeNameDialog OnOkClicked");
		Assert.StartsWith("[ErrorDialog]\n  Warning\n  Invalid name", Shown());
		Do("click ErrorDialog OnYesClicked");
		Assert.StartsWith("[ChangeNameDialog]", Shown());
		Do("click ChangeNameDialog/nameInput set_value Rival", "click ChangeNameDialog OnOkClicked");
		Assert.Contains("This name is already taken", Shown());
		// Tanker is stored on the server and on the user, and the leaderboard is set to update on
		// its next show.
		Do("click ErrorDialog OnYesClicked", "click ChangeNameDialog/nameInput set_value Tanker", "click ChangeNameDialog OnOkClicked");
		Assert.Equal("Tanker", GSServer.displayName);
		Assert.Equal("Tanker", UserManager.instance.userName);
		Assert.True(Gui.Leaderboard.ForceUpdate);
		Assert.StartsWith("[Settings]", Shown());
		// No and Escape both close the dialog without renaming.
		Do("click Settings OnChangeName", "click ChangeNameDialog OnNoClicked");
		Assert.StartsWith("[Settings]", Shown());
		Do("click Settings OnChangeName", "key Escape");
		Assert.StartsWith("[Settings]", Shown());
		Assert.Equal("Tanker", GSServer.displayName);
	}

	[Fact]
	public void SettingsDialogsReturnToSettingsAndHowToPlayMutesOtherKeys()
	{
		// Back Key bindings on the menu and loading panels are turned off while HowToPlay shows.
		// Escape closing it turns them back on.
		var key = BootScene.Add<UIKeyBinding>(Gui.MainMenu.gameObject, "Back Key");
		var loadingKey = BootScene.Add<UIKeyBinding>(Gui.Loading.panel.gameObject, "Back Key");
		Do("click Loading Show", "click Settings Show", "click Settings OnSafeArea");
		Assert.Contains("[SafeArea]", Shown());
		Do("click SafeArea OnOkClicked", "click Settings OnHowToPlayClicked");
		Assert.Contains("[HowToPlay]", Shown());
		Assert.False(key.enabled);
		Assert.False(loadingKey.enabled);
		Do("key Escape", "click Loading Hide");
		Assert.True(key.enabled);
		Assert.True(loadingKey.enabled);
		Assert.Contains("[Settings]", Shown());
		Do("click Settings OnCreditsClicked");
		Assert.Contains("[Credits]", Shown());
		Do("click Credits OnBackClicked");
		Assert.Contains("[Settings]", Shown());
		// Escape closes Credits just as its Back button does, returning to Settings.
		Do("click Settings OnCreditsClicked", "key Escape");
		Assert.Contains("[Settings]", Shown());
		Assert.DoesNotContain("[Credits]", Shown());
	}
}
