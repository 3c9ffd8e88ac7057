/*
 * Drives the campaign mode end to end through scripted input. Each test boots the game, then
 * issues command strings (clicks, waits, held keys, placed pieces) and checks screens, singletons,
 * scores, credits and recorded analytics events. Level and Play are the shared steps: Level enters
 * the first campaign level with a credit count and pieces, and Play ends a level in a win or a
 * loss and closes the score widget. Each call to Level starts again with Boot, which is how a test
 * can play several runs.
 */
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class CampaignTests : GameTest
{
	/// <summary>
	/// These read the singletons on every use instead of holding them, so after a later Boot they
	/// reach the new instances.
	/// </summary>
	static CampaignScreen Camp { get { return GUIManager.Instance.Campaign; } }
	static GMCampaign Mode { get { return GMCampaign.Instance; } }
	static TankControl Me { get { return Tank(0); } }
	static int Credits { get { return GSManager.Instance.creditsHandler.Credits; } }
	/// <summary>
	/// Gives null when no active object holds a T; Object's bool conversion then lets Assert.True
	/// and Assert.False test whether one exists.
	/// </summary>
	static T One<T>() where T : Object { return Object.FindObjectOfType<T>(); }

	// The first level started with credits left, and pieces placed in it as a level designer would.
	static void Level(int credits = 2, params string[] pieces)
	{
		Boot("{\"credits\":" + credits + "}");
		// The 2 second wait covers the map intro, whose flags the first test sees only after 0.5 +
		// 1.5 seconds; the last wait lets the level build before pieces are placed.
		Do("click MainMenu OnCampaignClicked", "wait 2", "click Campaign OnNextClicked", "wait 1");
		Place(pieces);
	}

	static bool Flag(int level, string state)
	{
		// True while layer 0 of that level's flag animator is in the named state, such as "Flag"
		// after a win or "Flag Lose" after a loss.
		return Camp.levels[level].GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	// The base falls to the player's shots, or the NPC turret beside the player's spawn takes its lives.
	static void Play(bool win)
	{
		// Pieces are given as x and negated y, as "Wall 9 -6" is later checked at grid[9, 6]. The
		// base sits in the player's row 2 (the player is at (2, 2)), where two seconds of fire
		// destroy it. The turret two cells off takes the lives within 30 seconds.
		Place(win ? "NPCBase 7 -2" : "TurretDefense 4 -2");
		Do(win ? "hold Mouse0 2" : "wait 30", "wait 7", "click \"Score Widget\" OnClosedClicked", "wait 1");
	}

	static string LastEvent(string name, string key)
	{
		return Analytics.events.Last(e => e.name == name).data[key].ToString();
	}

	[Fact]
	public void CampaignOpensOnTheMapAndTheFirstLevelCostsACredit()
	{
		Boot("{\"credits\":2}");
		Do("click MainMenu OnCampaignClicked", "wait 0.5");
		var player = Assert.Single(BattleManager.Instance.playerList);
		Assert.InRange((int)player.color, 0, 3);
		Assert.StartsWith("[Campaign]", Shown());
		Assert.Equal(0, Mode.currentLevel);
		Assert.True(Camp.GetComponent<VideoWidget>().ctr.activeSelf);
		Assert.True(Camp.mapBlack.activeSelf);
		Assert.False(Camp.flags[0].gameObject.activeSelf);
		Do("wait 1.5");
		Assert.True(Camp.mapBoard.activeSelf);
		Assert.All(Camp.flags, f => Assert.True(f.gameObject.activeSelf));
		// Starting the level spends one credit, from 2 to 1, both in the handler and in the
		// server's goods, which hold it as a long.
		Do("click Campaign OnNextClicked", "wait 1");
		Assert.Equal(1, Credits);
		Assert.Equal(1L, GSServer.goods["credits"]);
		Assert.Contains("[HUD]", Shown());
		Assert.DoesNotContain("[Campaign]", Shown());
	}

	[Fact]
	public void WithoutCreditsTheStartShowsTheErrorAndBackClosesWithoutAsking()
	{
		Boot();
		Do("click MainMenu OnCampaignClicked", "wait 2", "click Campaign OnNextClicked");
		Assert.Contains("You need a credit", Shown());
		Assert.False(LevelController.Instance);
		Do("click ErrorDialog OnNoClicked", "click Campaign OnBackClicked", "wait 1");
		Assert.StartsWith("[MainMenu]", Shown());
		Assert.DoesNotContain("[Campaign]", Shown());
	}

	[Fact]
	public void BackAsksOnlyMidCampaignAfterAWin()
	{
		Level();
		Play(true);
		// After a win the back button asks before leaving: No keeps the map with its flag shown,
		// and Yes leaves. After a loss the same button leaves at once.
		Do("click Campaign OnBackClicked");
		Assert.Contains("progress", Shown());
		Do("click ErrorDialog OnNoClicked");
		Assert.StartsWith("[Campaign]", Shown());
		Assert.True(Camp.flags[0].gameObject.activeSelf);
		Do("click Campaign OnBackClicked", "click ErrorDialog OnYesClicked", "wait 1");
		Assert.StartsWith("[MainMenu]", Shown());
		Level();
		Play(false);
		Do("click Campaign OnBackClicked", "wait 1");
		Assert.StartsWith("[MainMenu]", Shown());
	}

	[Fact]
	public void NextBuildsTheLevelWithThePlayersTankAndItsNPCBases()
	{
		Level(2, "NPCBase 7 -2");
		Assert.True(LevelController.Instance);
		Assert.Equal(GameMode.Campaign, GameController.Instance.gameMode);
		var tank = Assert.Single(GameController.Instance.tankList);
		Assert.IsType<TankPlayer>(tank);
		Assert.Equal(BattleManager.Instance.playerList[0].color, tank.tankAnim.color);
		Assert.False(Mode.finished);
		Do("hold Mouse0 2");
		Assert.True(Mode.finished && Mode.PlayerWon);
	}

	[Fact]
	public void NextLevelHasNoneOfTheLastLevelsWallsOrHostages()
	{
		Level(2, "Hostage 8 -6", "Wall 9 -6", "NPC_Hyper 15 -8");
		Assert.True(One<SoldierHostage>());
		Play(false);
		// Yes takes the continue offered after the loss and replays the level without the pieces
		// placed in it.
		Do("click Campaign OnNextClicked", "click ErrorDialog OnYesClicked", "wait 3");
		Assert.False(PathController.Instance.grid[9, 6].IsWall);
		Place("NPC_Hyper 6 -3");
		Do("wait 0.5");
		Assert.Equal(Me.GetTr().name, One<TankAINav>().targetName);
		// Nor do its tanks and turret still hear of deaths.
		var npcs = (System.Delegate)typeof(AIController).GetField("OnTargetDied", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
		// A listener left over from the old level fails, because its target converts to false once
		// destroyed; a static method's null target fails too.
		Assert.All(GameController.OnTankDied.GetInvocationList().Concat(npcs.GetInvocationList()), l => Assert.True((Object)l.Target));
	}

	[Fact]
	public void NPCPlansAroundWallsDrivesToThePlayerAndFires()
	{
		Level(2, "Wall 5 -1", "Wall 5 -2", "Wall 5 -3", "NPC_Hyper 7 -3");
		var nav = One<TankAINav>();
		var grid = PathController.Instance.grid;
		// Twenty steps of 0.1 s. The NPC must never stand in column 5 at a row below 4, where the
		// three walls stand, so it has to go around them.
		for (int i = 0; i < 20; i++)
		{
			Do("wait 0.1");
			Assert.False(nav.currentGridPos.x == 5 && nav.currentGridPos.y < 4);
			Assert.True(nav.moveVec == Vector2.zero || grid[(int)nav.currentGridPos.x, (int)nav.currentGridPos.y].IsWall);
		}
		// The player's tank, solid, stops it in the cell beside the player's (2, 2).
		Assert.Equal(new Vector2(2, 3), nav.currentGridPos);
		Assert.True(Me.Energy < GameBalance.Instance.GetMaxEnergy(Me.type));
	}

	[Fact]
	public void AnNPCShootsBackAtAPlayerWhoKeepsFiring()
	{
		// Facing the NPC, the player's bullets in flight are not what the NPC's shot cast meets first.
		Level(2);
		// A short tap of A turns the player to face left, toward the NPC placed next.
		Do("hold A 0.05");
		Place("NPC_Thunder -3 -2");
		Do("hold Mouse0 3");
		Assert.Equal(2, Me.lifes);
	}

	[Fact]
	public void AHitWidensTheRadarAndAlertsNearbyNPCsAWalledNPCHoldsFireAndLosesATargetPastItsRadar()
	{
		Level(2, "NPC_Hyper 10 -2", "NPC_Overload 10 -6", "NPC_Thunder 15 -8");
		Do("wait 1");
		var navs = Object.FindObjectsOfType<TankAINav>().OrderBy(n => n.name).ToArray();
		Assert.All(navs, n => Assert.Null(n.target));
		// One shot gives two of the three NPCs a target, and the third stays unaware.
		Do("key Mouse0", "wait 1");
		Assert.Equal(new[] { true, true, false }, navs.Select(n => n.target != null));
		Assert.True(navs[0].transform.Find("Tank Sprite/Status").GetComponent<SpriteRenderer>().enabled);
		Level(2, "Wall 5 -5", "Wall 7 -5", "Wall 6 -4", "Wall 6 -6", "NPC_Hyper 6 -5");
		Do("wait 2");
		var nav = One<TankAINav>();
		Assert.NotNull(nav.target);
		// Its box cast toward the player meets a wall first, so it holds its fire.
		Assert.True(nav.tankAI.timer > 1);
		// Driving left for 1.5 s takes the player beyond that NPC's radar, so it drops the target.
		Do("hold LeftArrow 1.5");
		Assert.Null(nav.target);
	}

	[Fact]
	public void TheBossFiresBurstsAndExplodesAfterItsDelay()
	{
		Level(2, "NPC_Boss 7 -2");
		// Tracks the most bullets alive at once over 100 steps of 0.05 s, five seconds in all; a
		// burst must peak at 2.
		int most = 0;
		for (int i = 0; i < 100; i++)
		{
			Do("wait 0.05");
			most = Mathf.Max(most, Object.FindObjectsOfType<Bullet>().Length);
		}
		Assert.Equal(2, most);
		var sprite = One<TankAnimBoss>().GetComponent<SpriteRenderer>();
		Place("NPCBase 7 -2");
		Do("hold Mouse0 2");
		Assert.True(Mode.PlayerWon);
		// After the win the pre-explosion effect runs while the boss sprite stays visible; three
		// seconds later the sprite is hidden.
		Assert.True(GameObject.Find("FX_PreExplosion(Clone)"));
		Assert.True(sprite.enabled);
		Do("wait 3");
		Assert.False(sprite.enabled);
	}

	[Fact]
	public void HostageIsRescuedAndNPCTurretDestroyedAreCounted()
	{
		Level(2, "HostageBlock 4 -2");
		Do("key Mouse0", "wait 1");
		Assert.True(One<SoldierHostage>());
		Do("hold RightArrow 1", "wait 0.5");
		Assert.False(One<SoldierHostage>());
		Assert.Equal(1, Mode.scoreCamp.rescueAmount);
		Place("TurretDefense 11 -2");
		Do("hold Mouse0 2");
		Assert.False(One<TurretDefense>());
		Assert.Equal(1, Mode.scoreCamp.turretAmount);
	}

	[Fact]
	public void AHostageDiesToBulletsOnceBornAndToAnotherTank()
	{
		Level(2, "HostageBlock 4 -2");
		// Right after the block breaks, 0.4 s of fire leaves the hostage alive; one shot after
		// another second kills it.
		Do("key Mouse0", "hold Mouse0 0.4");
		Assert.True(One<SoldierHostage>());
		Do("wait 1", "key Mouse0", "wait 0.5");
		Assert.False(One<SoldierHostage>());
		// An NPC tank four cells from a hostage kills it within 3 s, and no rescue is counted.
		Place("Hostage 4 -6", "NPC_Hyper 8 -6");
		Do("wait 3");
		Assert.False(One<SoldierHostage>());
		Assert.Equal(0, Mode.scoreCamp.rescueAmount);
	}

	[Fact]
	public void WinningAdvancesTheLevelAndLosingShowsTheLoseFlag()
	{
		Level(2, "NPC_Hyper 5 -2", "NPCBase 8 -2");
		Do("hold Mouse0 3", "wait 7");
		var w = Camp.scoreWidget;
		var s = Mode.scoreCamp;
		// One tank destroyed scores 100 in the first row, and the total label is that 100 plus the
		// time score.
		Assert.Equal(new[] { "1", "0", "0", s.timeAmount.ToString() }, w.scores.Select(x => x.amountLB.text));
		Assert.Equal(new[] { "100", "0", "0", s.timeScore.ToString() }, w.scores.Select(x => x.scoreLB.text));
		Assert.Equal((100 + s.timeScore).ToString(), w.scoreLB.GetComponent<UILabel>().text);
		Assert.True(w.newHiScore.activeSelf);
		Do("click \"Score Widget\" OnClosedClicked", "wait 1");
		Assert.Equal(1, Mode.currentLevel);
		Assert.True(Flag(0, "Flag"));
		Do("click Campaign OnNextClicked", "wait 1");
		Play(false);
		Assert.False(w.newHiScore.activeSelf);
		Assert.Equal(1, Mode.currentLevel);
		Assert.True(Flag(1, "Flag Lose"));
	}

	[Fact]
	public void AfterALossNextOffersAVideoThenACreditThenTheError()
	{
		Level();
		Play(false);
		Do("click Designer AdReady Skipped", "click Campaign OnNextClicked", "click ErrorDialog OnYesClicked", "wait 1");
		Assert.StartsWith("[Campaign]", Shown());
		Do("click Designer AdReady Finished", "click Campaign OnNextClicked", "click ErrorDialog OnYesClicked", "wait 1");
		Assert.Contains("[HUD]", Shown());
		Assert.Equal("2 video continue", LastEvent("Campaign", "amount"));
		Level();
		Play(false);
		// Level() spent one of the two credits. Declining the offer keeps the last one, and
		// accepting spends it.
		Do("click Campaign OnNextClicked", "click ErrorDialog OnNoClicked", "wait 1");
		Assert.Equal(1, Credits);
		Do("click Campaign OnNextClicked", "click ErrorDialog OnYesClicked", "wait 1");
		Assert.Equal(0, Credits);
		Assert.Contains("[HUD]", Shown());
		Assert.Equal("2 credit continue", LastEvent("Campaign", "amount"));
		// Level(1) spends its only credit on the start, so after a loss Next shows the error.
		Level(1);
		Play(false);
		Do("click Campaign OnNextClicked");
		Assert.Contains("You need a credit", Shown());
	}

	[Fact]
	public void WinningTheLastLevelFinishesTheCampaign()
	{
		Level();
		Play(true);
		// Setting the popup to "Level 9" jumps straight to the last level.
		Do("click levelsPopup set_value \"Level 9\"", "click Campaign OnNextClicked", "wait 1");
		Play(true);
		Assert.Equal(2, Credits);
		Assert.True(Camp.wonAnim.activeSelf);
		Assert.False(Camp.parentMap.activeSelf);
		var music = SoundManager.Instance.GetComponents<AudioSource>()[1];
		Assert.True(music.isPlaying);
		Assert.EndsWith("Soundtrack_5", music.clip.name);
		Assert.Equal("0 credit continue", LastEvent("Campaign_Finish", "creditContinue"));
		Do("click Campaign OnBackClicked", "wait 3");
		Assert.StartsWith("[MainMenu]", Shown());
		Assert.True(GUIManager.Instance.MainMenu.coins[0].activeSelf);
		Assert.Equal("2", GUIManager.Instance.MainMenu.creditsInfo.text);
	}

	[Fact]
	public void PauseInTheCampaignHidesTheHUDBackgroundAndTimeGoesOn()
	{
		Level();
		Do("click PauseScreen Show");
		Assert.Contains("[PauseScreen]", Shown());
		Assert.False(GUIManager.Instance.HUD.background.activeSelf);
		// Pausing here leaves timeScale at 1, and holding right for a second still moves the tank
		// more than one unit.
		Assert.Equal(1, Time.timeScale);
		float x = Me.transform.position.x;
		Do("hold RightArrow 1");
		Assert.True(Me.transform.position.x > x + 1);
	}
}
