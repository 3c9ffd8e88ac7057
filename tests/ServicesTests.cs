/*
 * Checks the game's side services from its menus: help, the cross-promotion banner, match
 * recording and sharing, the update alert, the phone's push and rating prompts, and console-only
 * parts. Logged swaps Console.Out for a StringWriter while commands run, so opened links and
 * shares can be read from the text. AppData builds a server reply holding app settings and,
 * optionally, a banner path, and Png gives a minimal image header whose width is what the banner
 * checks read. Most tests boot or restart with such a reply, then read analytics events, popups
 * and saved preferences.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class ServicesTests : GameTest
{
	/// <summary>
	/// Starts a two-player local match on a track picked by name instead of by arrow clicks.
	/// </summary>
	static readonly string[] LocalMatch = { "click MainMenu OnLocalRaceClicked", "wait 1", "key Alpha0", "key F", "click PlayerSelection OnNextClicked", "wait 1",
		"click TrackSelection OnChangeTrack Map_OperationDustEyes", "click TrackSelection OnNextClicked", "wait 3" };

	// What the game logs while the commands run.
	static string Logged(params string[] commands)
	{
		var w = new StringWriter();
		var old = Console.Out;
		Console.SetOut(w);
		// The finally block puts the old writer back even when a command throws, so later output
		// does not keep going into this writer.
		try { Do(commands); } finally { Console.SetOut(old); }
		return w.ToString();
	}

	static string AppData(string data, string downloadable = null)
	{
		// With downloadable null the reply has only scriptData. Otherwise a promoTest downloadable
		// holding the given path is added.
		return "{\"scriptData\":{\"appData\":{" + data + "}}" + (downloadable == null ? "" : ",\"downloadables\":{\"promoTest\":\"" + downloadable + "\"}") + "}";
	}

	// A PNG header as far as an image's size goes.
	static byte[] Png(byte width)
	{
		// In the PNG layout, bytes 1 to 3 spell PNG, the width is a big-endian number ending at
		// byte 19 and the height one ending at byte 23. So this header is width by 16, and widths
		// are limited to 255.
		var b = new byte[24];
		b[1] = (byte)'P'; b[2] = (byte)'N'; b[3] = (byte)'G'; b[19] = width; b[23] = 16;
		return b;
	}

	static object LastEvent(string key)
	{
		// Throws if no event has been logged or the newest lacks the key.
		return Analytics.events.Last().data[key];
	}

	static string RecIcon()
	{
		return BootScene.Find("MainMenu/EveryplayWidget/Rec Button/Texture").GetComponent<UISprite>().spriteName;
	}

	// Help
	[Fact]
	public void HelpButtonSwapsTrackSelectionForHelpAndBack()
	{
		// Only one player joins here. Help replaces track selection, and its list of tank stats
		// ends with energy 5 and Invincible.
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "key Alpha0", "click PlayerSelection OnNextClicked", "wait 1", "click \"Help Button\" OnClick", "wait 1");
		var shown = Shown();
		Assert.StartsWith("[HelpScreen]", shown);
		Assert.DoesNotContain("[TrackSelection]", shown);
		Assert.Contains("  Speed:3\n  Fire rate:0.35\n  Damage:1\n  Energy:4\n", shown);
		Assert.EndsWith("  Energy:5\n  Invincible\n", shown);
		Do("click HelpScreen OnBackClicked");
		Assert.StartsWith("[TrackSelection]", Shown());
		Assert.DoesNotContain("[HelpScreen]", Shown());
	}

	[Fact]
	public void HelpCloseCallbackRunsOnce()
	{
		// The second Back on help comes after help has already closed once, and player selection
		// staying shows its close callback did not run again.
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "key Alpha0", "click PlayerSelection OnNextClicked", "wait 1", "click \"Help Button\" OnClick",
			"click HelpScreen OnBackClicked", "click TrackSelection OnBackClicked", "click HelpScreen OnBackClicked");
		Assert.StartsWith("[PlayerSelection]", Shown());
		Assert.DoesNotContain("[TrackSelection]", Shown());
	}

	// Cross promotion
	[Fact]
	public void PromotionBannerDownloadsShowsCachesAndOpensItsLink()
	{
		// A 64-wide header on disk is the downloadable. After boot a show event is logged, the
		// banner is 64 wide and its bytes are cached as promotion.png.
		var png = Png(64);
		var file = Path.Combine(Application.persistentDataPath, "banner.png");
		File.WriteAllBytes(file, png);
		Boot(AppData("\"use_default_url\":true,\"default_url\":\"https://example.com/game\"", file));
		Do("wait 1");
		Assert.Contains(Analytics.events, e => e.name == "Cross Promotion" && (string)e.data["show"] == "show");
		Assert.Equal(64, PromotionWidget.Instance.texture.mainTexture.width);
		Assert.Equal(png, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "promotion.png")));

		// A click logs CLICKED and opens the default link, and 3 s later the banner's tween is
		// gone.
		var log = Logged("click PromotionWidget OnBannerClicked", "wait 3");
		Assert.Equal("CLICKED", LastEvent("result"));
		Assert.Contains("OpenURL: https://example.com/game", log);
		Assert.False(PromotionWidget.Instance.tween);
	}

	[Fact]
	public void PromotionUsesTheCacheOnlyForAnUnchangedLink()
	{
		var file = Path.Combine(Application.persistentDataPath, "banner.png");
		File.WriteAllBytes(file, Png(48));
		Boot(AppData("\"use_default_url\":true,\"default_url\":\"https://example.com/a\"", file));
		Do("wait 1");

		// Same link, no downloadable any more: the cached image shows.
		Restart(AppData("\"use_default_url\":true,\"default_url\":\"https://example.com/a\""));
		Do("wait 1");
		Assert.Equal(48, PromotionWidget.Instance.texture.mainTexture.width);
		Assert.Single(Analytics.events, e => e.name == "Cross Promotion");

		// A new store link (this platform keeps default_url): the old image is not used, nothing to fetch, no banner.
		Restart(AppData("\"use_default_url\":false,\"default_url\":\"https://example.com/b\",\"android\":\"market://b\""));
		Do("wait 1");
		Assert.Null(PromotionWidget.Instance.texture.mainTexture);
		Assert.Empty(Analytics.events);
		// The new link is saved in urlPromotion and is what a banner click opens.
		Assert.Equal("https://example.com/b", PlayerPrefs.GetString("urlPromotion"));
		var log = Logged("click PromotionWidget OnBannerClicked");
		Assert.Equal("CLICKED", LastEvent("result_store_link"));
		Assert.Contains("OpenURL: https://example.com/b", log);

		// A download that fails leaves the cached image as it was.
		Restart(AppData("\"use_default_url\":true,\"default_url\":\"https://example.com/c\"", file + ".gone"));
		Do("wait 1");
		Assert.Equal(Png(48), File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "promotion.png")));
	}

	// Everyplay
	[Fact]
	public void EveryplayRecordsMatchesAndShareButtonsSendTheScore()
	{
		// A highscore of 1234 gives the share text its score. Switching recording on shows the
		// stop icon, and the match then starts recording.
		Boot("{\"leaderboards\":{\"highscore\":[{\"userId\":\"test-user\",\"userName\":\"Player\",\"country\":\"US\",\"score\":1234}]}}");
		Do("click \"MainMenu/EveryplayWidget\" OnRecBtClicked");
		Assert.Equal("everyStop", RecIcon());
		Do(LocalMatch);
		Assert.Equal(new[] { "StartRecording" }, Everyplay.calls);
		// 10 s of the first player's shots end the match. A video exists, and the end screen's
		// share controls show.
		Do("hold Keypad8 10", "wait 1");
		Assert.Contains("[EndGame]", Shown());
		Assert.True(EveryplayController.Instance.HasVideo);
		Assert.True(BootScene.Find("EndGame/EveryplayWidget/shareCtr").activeSelf);

		var log = Logged("click \"EndGame/EveryplayWidget\" OnShareClicked", "click \"EndGame/EveryplayWidget\" OnEveryPlayClicked",
			"click \"EndGame/shareCtr\" OnShareClicked", "click \"EndGame/shareCtr\" OnTwitterClicked", "click \"EndGame/shareCtr\" OnFacebookClicked",
			"click \"Settings/Email Button\" OnClicked", "click \"Settings/Page Button\" OnClicked");
		// Leaving SetMetadata aside, the calls run start, stop, the sharing modal and Show. Each
		// share target gets the same score text.
		Assert.Equal(new[] { "StartRecording", "StopRecording", "ShowSharingModal", "Show" }, Everyplay.calls.Where(c => !c.StartsWith("SetMetadata")));
		foreach (var app in new[] { "any", "twi", "facebook.katana" })
			Assert.Contains("Share (" + app + "): My Tank Battle score: 1234 http://www.google.com", log);
		Assert.Contains("OpenURL: mailto:feedback@studio.example?subject=Feedback", log);
		Assert.Contains("OpenURL: https://social.example/pages/game-page", log);
	}

	[Fact]
	public void RecordSwitchIsKeptOverARestartAndOffRecordsNothing()
	{
		// Switched on, recording stays on across a restart. Switched off, it logs Stop and saves
		// 0, and a local match then records nothing.
		Do("click \"MainMenu/EveryplayWidget\" OnRecBtClicked");
		Restart();
		Do("wait 1");
		Assert.True(EveryplayController.Instance.ShouldRec);
		Assert.Equal("everyStop", RecIcon());
		Do("click \"MainMenu/EveryplayWidget\" OnRecBtClicked");
		Assert.Equal("Stop", LastEvent("Rec"));
		Assert.Equal(0, PlayerPrefs.GetInt("Everyplay_Rec"));
		Assert.Equal("everyRec", RecIcon());
		Do(LocalMatch);
		Assert.Contains("[HUD]", Shown());
		Assert.Empty(Everyplay.calls);
	}

	// Update alert, rating and pushes
	[Fact]
	public void NewerAppVersionShowsTheUpdateAlertWhoseCloseQuits()
	{
		// Version 1.2 brings the update alert both on screen and as a native popup, and its OK
		// requests a quit.
		Boot(AppData("\"version\":\"1.2\""));
		Assert.Contains("[ErrorDialog]\n  Warning\n  Update Game\n\nYou must update game to play\n  OK\n", Shown());
		Assert.Equal("Update Game", MNPopup.shown.Single().title);
		Do("click ErrorDialog OnYesClicked");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void UpdateAlertOnlyForANewerVersionAndOnAPhoneItsNativeYesOpensTheStoreAndQuits()
	{
		// Version 1.0 brings no alert. On a phone 1.0.1 does, and the native YES logs the store
		// page and quits.
		Boot(AppData("\"version\":\"1.0\""));
		Assert.DoesNotContain("[ErrorDialog]", Shown());
		Assert.Empty(MNPopup.shown);
		Boot(AppData("\"version\":\"1.0.1\""), "phone");
		Assert.Contains("Store page: market://details", Logged("answer YES"));
		Assert.True(Engine.quitRequested);
	}

	// A phone asks for pushes at its first start and for a rating from its fourth; the answers take effect.
	[Fact]
	public void PhoneAsksForPushesOnceAndForARatingAfterThreeStarts_RemindAsksAgain_RatedNever()
	{
		// Four desktop restarts raise no popup. The phone boot asks for pushes at once, and YES
		// turns them on.
		for (int i = 0; i < 4; i++)
			Restart();
		Assert.Empty(MNPopup.shown);
		Boot(null, "phone");
		Assert.Equal("Notifications", MNPopup.shown.Single().title);
		Do("answer YES");
		Assert.True(PushNotificationsController.Instance.pushEnabled);
		// The second and third starts ask nothing, and the fourth asks for a rating.
		Restart();
		Restart();
		Assert.Empty(MNPopup.shown);
		Restart();
		Assert.Equal("Please rate us", MNPopup.shown.Single().title);
		Do("answer REMIND");
		// REMIND restarts the wait: three quiet starts, then the next one asks again.
		for (int i = 0; i < 3; i++)
			Restart();
		Assert.Empty(MNPopup.shown);
		Restart();
		// RATED opens the store page and saves -1 under rateApp, after which no start asks again.
		Assert.Contains("OpenURL: market://details", Logged("answer RATED"));
		Restart();
		Assert.Empty(MNPopup.shown);
		Assert.Equal(-1, PlayerPrefs.GetInt("rateApp"));
		Assert.True(PushNotificationsController.Instance.pushEnabled);
	}

	// Ouya
	[Fact]
	public void OuyaPartsOffOnThisPlatformAndNoGamerInfoWithoutConsole()
	{
		// Here no gamer info is fetched. The console button is disabled and moved to x -100, and
		// the selected button's activator and highlight are both off.
		Do("wait 1");
		Assert.False(OuyaUserInfo.Instance.infoRetrieved);
		Assert.Null(OuyaUserInfo.Instance.GamerUUID);
		var console = BootScene.Find("MainMenu/Console Button");
		Assert.False(console.GetComponent<UIWidget>().enabled);
		Assert.Equal(-100f, console.transform.localPosition.x);
		var selected = GUIManager.Instance.MainMenu.selectedBt;
		Assert.False(selected.GetComponent<ButtonActivator>().enabled);
		Assert.False(selected.transform.Find("Selection Background").GetComponent<UIWidget>().enabled);
	}

	// On an OUYA the gamer's info is kept (also on a later failure), the console button and highlight
	// show, no push alert, and player selection takes pads (as controllers) but not the second keyboard.
	[Fact]
	public void OuyaKeepsTheGamerShowsItsButtonsAndTakesPadsAsControllers()
	{
		// Booted as that console with a gamer name. A later update with no gamer keeps the info
		// already retrieved.
		Boot(null, "ouya", "Ann");
		Do("wait 1");
		OuyaSDK.gamer = null;
		OuyaUserInfo.Instance.UpdateGamerInfo();
		Assert.True(OuyaUserInfo.Instance.infoRetrieved);
		Assert.Equal("Ann", OuyaUserInfo.Instance.GamerUserName);
		Assert.Contains("  Console", Shown());
		Assert.True(GUIManager.Instance.MainMenu.selectedBt.GetComponent<ButtonActivator>().enabled);
		Assert.Empty(MNPopup.shown);

		// F does not join here, while a pad's Action3 does, so the only player uses controller
		// input.
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "key F", "pad A Action3", "click PlayerSelection OnNextClicked", "wait 1");
		Assert.Equal(PlayerInputSetup.InputType.Controller, BattleManager.Instance.playerList.Single().Input.Type);
	}
}
