using System.Linq;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using Xunit;

public class CampaignTests : GameTest
{
	static CampaignScreen Camp { get { return GUIManager.Instance.Campaign; } }
	static GMCampaign Mode { get { return GMCampaign.Instance; } }
	static TankControl Me { get { return GameController.Instance.tankList[0]; } }
	static int Credits { get { return GSManager.Instance.creditsHandler.Credits; } }

	// The first level started with credits left, and pieces placed in it as a level designer would.
	static void Level(int credits = 2, params string[] pieces)
	{
		Boot("{\"credits\":" + credits + "}");
		Do("click MainMenu OnCampaignClicked", "wait 2", "click Campaign OnNextClicked", "wait 1");
		Place(pieces);
	}

	static void Place(params string[] pieces)
	{
		foreach (var p in pieces)
			Do("click Designer Place \"" + p + "\"");
	}

	static bool Flag(int level, string state)
	{
		return Camp.levels[level].GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	// The base falls to the player's shots; the score widget counts, then is closed.
	static void WinLevel()
	{
		Place("NPCBase 7 -2");
		Do("hold Mouse0 2", "wait 7", "click \"Score Widget\" OnClosedClicked", "wait 1");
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
		Do("click Campaign OnNextClicked", "wait 1");
		Assert.Equal(1, Credits);
		Assert.Equal(1L, GSServer.goods["credits"]);
		Assert.Contains("[HUD]", Shown());
		Assert.DoesNotContain("[Campaign]", Shown());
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
	public void NPCPlansAroundWallsDrivesToThePlayerAndFires()
	{
		Level(2, "HostageBlock 5 -1", "HostageBlock 5 -2", "HostageBlock 5 -3", "NPC_Hyper 7 -3");
		var npc = Object.FindObjectOfType<TankAI>();
		var nav = npc.GetComponent<TankAINav>();
		var grid = PathController.Instance.grid;
		for (int i = 0; i < 40; i++)
		{
			Do("wait 0.1");
			Assert.False(nav.currentGridPos.x == 5 && nav.currentGridPos.y < 4);
			Assert.True(nav.moveVec == Vector2.zero || grid[(int)nav.currentGridPos.x, (int)nav.currentGridPos.y].IsWall);
		}
		Assert.Equal(new Vector2(2, 2), nav.currentGridPos);
		Assert.True(Me.Energy < GameBalance.Instance.GetMaxEnergy(Me.type));
	}

	[Fact]
	public void HostageIsRescuedAndNPCTurretDestroyedAreCounted()
	{
		Level(2, "HostageBlock 4 -2");
		Do("key Mouse0", "wait 1");
		Assert.NotNull(Object.FindObjectOfType<SoldierHostage>());
		Do("hold RightArrow 1", "wait 0.5");
		Assert.Null(Object.FindObjectOfType<SoldierHostage>());
		Assert.Equal(1, Mode.scoreCamp.rescueAmount);
		Place("TurretDefense 11 -2");
		Do("hold Mouse0 2");
		Assert.Null(Object.FindObjectOfType<TurretDefense>());
		Assert.Equal(1, Mode.scoreCamp.turretAmount);
	}

	[Fact]
	public void WinningAdvancesTheLevelAndLosingShowsTheLoseFlag()
	{
		Level(2, "NPCBase 7 -2");
		Do("hold Mouse0 2", "wait 7");
		var w = Camp.scoreWidget;
		var s = Mode.scoreCamp;
		Assert.True(w.gameObject.activeSelf);
		Assert.Equal(s.score.ToString(), w.scoreLB.GetComponent<UILabel>().text);
		Assert.Equal(s.timeScore.ToString(), w.scores[3].scoreLB.text);
		Assert.True(s.score > 0 && w.newHiScore.activeSelf);
		Do("click \"Score Widget\" OnClosedClicked", "wait 1");
		Assert.Equal(1, Mode.currentLevel);
		Assert.True(Flag(0, "Flag"));
		Do("click Campaign OnNextClicked", "wait 1");
		Place("TurretDefense 4 -2");
		Do("wait 30");
		Assert.False(Mode.PlayerWon);
		Assert.False(w.newHiScore.activeSelf);
		Do("click \"Score Widget\" OnClosedClicked", "wait 1");
		Assert.Equal(1, Mode.currentLevel);
		Assert.True(Flag(1, "Flag Lose"));
		var e = Analytics.events.Last(x => x.name == "Campaign").data;
		Assert.Equal(1, e["level"]);
		Assert.Equal(false, e["won"]);
		Do("click Campaign OnNextClicked");
		Assert.Contains("Use a credit", Shown());
	}

	[Fact]
	public void WinningTheLastLevelFinishesTheCampaign()
	{
		Level();
		WinLevel();
		Do("click levelsPopup set_value \"Level 9\"", "click Campaign OnNextClicked", "wait 1");
		WinLevel();
		Assert.Equal(2, Credits);
		Assert.True(Camp.wonAnim.activeSelf);
		Assert.False(Camp.parentMap.activeSelf);
		var music = SoundManager.Instance.GetComponents<AudioSource>()[1];
		Assert.True(music.isPlaying);
		Assert.EndsWith("Soundtrack_5", music.clip.name);
		var e = Analytics.events.Single(x => x.name == "Campaign_Finish").data;
		Assert.Equal("0 credit continue", e["creditContinue"]);
		Do("click Campaign OnBackClicked", "wait 3");
		Assert.StartsWith("[MainMenu]", Shown());
		Assert.True(GUIManager.Instance.MainMenu.coins[0].activeSelf);
	}

	[Fact]
	public void PauseInTheCampaignHidesTheHUDBackgroundAndTimeGoesOn()
	{
		Level();
		Do("click PauseScreen Show");
		Assert.Contains("[PauseScreen]", Shown());
		Assert.False(GUIManager.Instance.HUD.background.activeSelf);
		Assert.Equal(1, Time.timeScale);
		float x = Me.transform.position.x;
		Do("hold RightArrow 1");
		Assert.True(Me.transform.position.x > x + 1);
	}
}
