/*
 * Drives local matches through menu clicks, key holds and waits, then checks tanks, level pieces,
 * game-mode state and the screen text. Match and Track share one setup path: the local race, two
 * players joined, a count of right-arrow clicks on the track selector, the designer pieces placed,
 * then the next button. Piece finds a placed component by its exact world position under the
 * level's container, and Kill takes a tank's last life. Each test starts from the main menu, and
 * its waits are what let timers, countdowns and rebirths run before the asserts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Local matches: hazards, the five game modes, pause, the podium and the players' panel.
public class ModeTests : GameTest
{
	// Two players (the keypad one, then the second keyboard with F) on the track so many right arrows
	// along, whose level a designer gave these pieces, three seconds into the match.
	static void Match(int rights, params string[] pieces)
	{
		// Alpha0 joins first and F second, so the keypad player is Tank(0) and Player 1, and the
		// A/F keyboard player is Tank(1) and Player 2 in the asserts below.
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "key Alpha0", "key F", "click PlayerSelection OnNextClicked", "wait 0.5");
		Track(rights, pieces);
		Do("wait 3");
	}

	/// <summary>
	/// The number of arrow clicks picks the track, and with it the game mode. The same count gives
	/// the same mode in every test: 2 gives flags, 4 bases, 6 domination and 8 one shot.
	/// </summary>
	static void Track(int rights, params string[] pieces)
	{
		// With rights 0 no arrow is clicked, so the selector's starting track is used.
		for (int i = 0; i < rights; i++)
			Do("click TrackSelection OnRightArrowClicked");
		// Pieces go in while track selection is still up, before the next click sets the tanks up.
		// The base test below shows a piece placed after that taking its colour at once.
		Place(pieces);
		Do("click TrackSelection OnNextClicked", "wait 0.5");
	}

	static T Piece<T>(float x, float y) where T : Component
	{
		// The Vector3 is compared exactly, so x and y must be the whole-number cell the piece was
		// placed at, with z 0. Inactive children are searched too. FirstOrDefault gives null when
		// nothing of type T stands there, and Assert.False also holds for a destroyed object, so
		// the tests read either result as the piece being gone.
		return LevelController.Instance.ctr.GetComponentsInChildren<T>(true).FirstOrDefault(p => p.transform.position == new Vector3(x, y));
	}

	// The tank's last life goes to the first player's shot.
	static void Kill(int i)
	{
		// Setting lifes to 1 first makes this Die the tank's last, so it is out rather than
		// reborn.
		Tank(i).lifes = 1;
		Tank(i).Die(Tank(0), DeathType.Explosion);
	}

	[Fact]
	public void HazardsExplosiveBlocksChainUntilAWallAndAHoleSwallowsATank()
	{
		// Three explosives at x 5, 8 and 11 on row -2, a wall at x 13, blocks at (8, -4) and (8,
		// -6), and a hole at (2, -5). The asserts show the chain taking the last explosive and the
		// nearer block, while the farther block and the wall stand.
		Match(0, "Explosive 5 -2", "Explosive 8 -2", "Explosive 11 -2", "Wall 13 -2", "Block 8 -4", "Block 8 -6", "Hole 2 -5");
		Do("hold Keypad8 0.3", "wait 3");
		// After the first player's shot its own tank is down to 3 energy, and the second tank
		// keeps its 4.
		Assert.Contains("Player 1 rank 0 lives 3 energy 3 ", Panel(TankColor.Red));
		Assert.Contains("Player 2 rank 0 lives 3 energy 4 ", Panel(TankColor.Green));
		Assert.False(Piece<Explosive>(11, -2));
		Assert.False(Piece<Structure>(8, -4));
		Assert.NotNull(Piece<Structure>(8, -6));
		Assert.NotNull(Piece<Structure>(13, -2));

		// A one-second drive down takes the first tank into the hole: lives go from 3 to 2, energy
		// is back at 4, one death is counted, and the tank is reborn within half a unit of (2,
		// -2).
		Do("hold DownArrow 1", "wait 3");
		Assert.Contains("lives 2 energy 4 ", Panel(TankColor.Red));
		Assert.Equal(1, BattleManager.Instance.playerList[0].deaths);
		Assert.True(Vector3.Distance(new Vector3(2, -2), Tank(0).transform.position) < 0.5f);
	}

	[Fact]
	public void MineArmsAfterItsDelayAndBlastsOnlyARivalOnItThenAndStillInReach()
	{
		// Its own player's tank stays on it; a rival drives over it before it arms.
		Match(0, "Item_Mine 4 -2");
		// The 0.7 s drive right picks up the mine item at (4, -2), and Keypad7 lays it. The rival
		// spends 0.5 s on it before it arms and is then moved to (14, -2), so a second later both
		// tanks still have 4 and the mine remains.
		Do("hold RightArrow 0.7", "key Keypad7");
		var mine = Object.FindObjectOfType<Mine>();
		Tank(1).transform.position = mine.transform.position;
		Do("wait 0.5");
		Tank(1).transform.position = new Vector3(14, -2);
		Do("wait 1");
		Assert.Equal(4, Tank(0).Energy);
		Assert.Equal(4, Tank(1).Energy);
		Assert.True(mine);

		// The layer's tank leaves downward and 3 s of A bring the rival back onto the armed mine:
		// its energy goes from 4 to 3 and the mine is used up.
		Do("hold DownArrow 0.3", "hold A 3", "wait 1");
		Assert.Equal(3, Tank(1).Energy);
		Assert.False(mine);

		// A rival on the next mine before it arms is hit once it arms.
		Do("key Keypad7", "hold DownArrow 0.3");
		mine = Object.FindObjectOfType<Mine>();
		Tank(1).transform.position = mine.transform.position;
		Do("wait 0.5");
		// Half a second after laying, the rival on the mine still has 3. One second more and the
		// mine has armed, so it drops to 2.
		Assert.Equal(3, Tank(1).Energy);
		Do("wait 1");
		Assert.Equal(2, Tank(1).Energy);

		// A rival that sets the last mine off but is gone before the blast keeps its energy; the layer's
		// tank that comes onto it before the blast does not take the rival's place.
		Tank(1).transform.position = new Vector3(14, -2);
		Do("key Keypad7", "hold DownArrow 1");
		mine = Object.FindObjectOfType<Mine>();
		Tank(1).transform.position = mine.transform.position;
		// Two single frames give the rival just enough time on the mine to set it off. It is then
		// moved away and the layer's tank put on the mine, and after the blast both keep their
		// energy, 2 and 4.
		Engine.Step();
		Engine.Step();
		Tank(1).transform.position = new Vector3(14, -2);
		Tank(0).transform.position = mine.transform.position;
		Do("wait 1");
		Assert.Equal(2, Tank(1).Energy);
		Assert.Equal(4, Tank(0).Energy);
		Assert.False(mine);
	}

	[Fact]
	public void DefenseTurretShootsTanksOtherThanItsMakers()
	{
		// The turret item at (4, -2) is picked up by the 0.7 s drive and set with Keypad7. Once it
		// stands, 3 s of A bring the rival into reach, and only the rival loses energy.
		Match(0, "Item_Turret 4 -2");
		Do("hold RightArrow 0.7", "key Keypad7", "wait 3");
		Assert.NotNull(Object.FindObjectOfType<TurretDefense>());
		Assert.Equal(4, Tank(0).Energy);
		Do("hold A 3", "wait 2");
		Assert.True(Tank(1).Energy < 4);
		Assert.Equal(4, Tank(0).Energy);
	}

	[Fact]
	public void CaptureTheFlagThreeFlagsBroughtHomeWin()
	{
		// With the base at (2, -2) and the flag at (5, -2), 1.2 s right reaches the flag and 1.2 s
		// left brings it home, one flag per round trip. Three round trips end the match.
		Match(2, "FlagBase 2 -2", "Flag 5 -2");
		Assert.Contains(" flags 0", Panel(TankColor.Red));
		Do("hold RightArrow 1.2", "hold LeftArrow 1.2");
		Assert.Contains(" flags 1", Panel(TankColor.Red));
		Do("hold RightArrow 1.2", "hold LeftArrow 1.2", "hold RightArrow 1.2", "hold LeftArrow 1.2", "wait 1");
		// The end screen's lines, trimmed and without blanks: the mode name, then each player's
		// row. Three flags give Player 1 the +100 and Player 2 gets +50.
		Assert.Equal(new[] { "[EndGame]", "Flags", "Player 1", "0", "0", "-", "-", "3", "+100", "Player 2", "0", "0", "-", "-", "0", "+50" },
			Shown().Split('\n').Select(l => l.Trim()).Where(l => l != "").ToArray());
	}

	[Fact]
	public void FlagGoesHomeWhenItsCarrierDiesAndScoresOnlyAtTheCarriersOwnPoint()
	{
		Match(2, "FlagBase 2 -2", "Flag 5 -2");
		var flag = Object.FindObjectOfType<Flag>();
		Do("hold RightArrow 1.2");
		Assert.Equal(Tank(0), flag.tank);
		// TakeHit(4) takes the carrier's full 4 energy, so it dies and the flag goes back to (5,
		// -2) with no carrier.
		Tank(0).TakeHit(4);
		Assert.Null(flag.tank);
		Assert.Equal(new Vector3(5, -2), flag.transform.position);

		// The second player brings the flag to the first player's point: no score.
		Do("hold A 3.3", "wait 2");
		// Holding A for 3.3 s and then waiting 2 s brings the second tank onto the flag's start,
		// so it becomes the carrier.
		Assert.Equal(Tank(1), flag.tank);
		Tank(1).transform.position = new Vector3(2, -2);
		Do("wait 1");
		// A second at the first player's base leaves the second player with 0 extra score and
		// still carrying the flag.
		Assert.Equal(0, GameController.Instance.GetGameMode().GetExtraScore(Tank(1)));
		Assert.Equal(Tank(1), flag.tank);
	}

	[Fact]
	public void DeathmatchPodiumIsInReverseOrderOfElimination()
	{
		// Readying the Player 3 slot adds a third tank, and the first track is kept.
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "key Alpha0", "key F", "click PlayerSelection OnPlayerReady \"PlayerSelection/Player 3\"",
			"click PlayerSelection OnNextClicked", "wait 0.5", "click TrackSelection OnNextClicked", "wait 3");
		var tanks = GameController.Instance.tankList;
		// This Die does not empty tank 2's lives, so it only costs a life and the match goes on
		// after Kill(1) puts tank 1 out. Kill(2) then leaves tank 0 alone, so the podium reads 0,
		// 2, 1: the winner, then the tanks in reverse order of going out.
		Tank(2).Die(Tank(0), DeathType.Explosion);
		Kill(1);
		Assert.NotEqual(RaceState.Finished, BattleManager.Instance.State);
		Kill(2);
		Do("wait 0.5");
		Assert.Equal(RaceState.Finished, BattleManager.Instance.State);
		Assert.Equal(new[] { tanks[0], tanks[2], tanks[1] }, GameController.Instance.GetGameMode().podium.Select(p => p.tank));
	}

	[Fact]
	public void OneShotOneKillTanksShieldsAndRebornTanksHaveTheModesEnergy()
	{
		// Eight arrow clicks pick the one-shot mode, where tanks start at energy 1. The shield
		// adds shield 1 to the first tank. One shot leaves the second tank at 0 energy and 2
		// lives, and once reborn it has the mode's 1 again, not 4.
		Match(8, "Item_Shield 4 -2");
		Assert.Equal(1, Tank(1).Energy);
		Do("hold RightArrow 0.7");
		Assert.Contains("energy 1 shield 1 ", Panel(TankColor.Red));
		Do("hold Keypad8 0.3", "wait 1");
		Assert.Contains("lives 2 energy 0 ", Panel(TankColor.Green));
		Do("wait 3");
		Assert.Equal(1, Tank(1).Energy);
	}

	[Fact]
	public void ProtectYourBaseLosingTheBaseEndsTheTankAndGivesTheBaseToTheLastHitter()
	{
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "key Alpha0", "key F", "click PlayerSelection OnPlayerReady \"PlayerSelection/Player 3\"",
			"click PlayerSelection OnNextClicked", "wait 0.5");
		// The base at (12, -2) is given to the second tank, while the one at (8, -6) has no tank
		// near.
		Track(4, "HQ 12 -2", "HQ 8 -6");
		Assert.Equal(Tank(1), Piece<HQStructure>(12, -2).tank);
		// A base with no tank near it is nobody's and goes.
		Assert.True(Piece<HQStructure>(8, -6).Dead);

		// Player 2 hits its own base four times; Player 1's fifth hit takes it.
		Do("key A", "key F", "wait 1", "key F", "wait 1", "key F", "wait 1", "key F", "wait 1");
		// After four of the second player's own shots, its base has one energy left.
		Assert.Equal(1, Piece<HQStructure>(12, -2).energy);
		Do("key Keypad8", "wait 2");
		// Losing its base puts Player 2 out, moves the base count to Player 1 and gives Player 1
		// one extra score. The third player is still in, so the match goes on.
		Assert.Contains("Player 2 out bases 0", Panel(TankColor.Green));
		Assert.Contains(" bases 1", Panel(TankColor.Red));
		Assert.True(Tank(1).Dead);
		Assert.Equal(1, GameController.Instance.GetGameMode().GetExtraScore(Tank(0)));
		Assert.NotEqual(RaceState.Finished, BattleManager.Instance.State);

		// A base put in once the tanks are set up takes its tank's colour at once.
		int x = Mathf.RoundToInt(Tank(0).transform.position.x), y = Mathf.RoundToInt(Tank(0).transform.position.y);
		// The tank's position is rounded so that Place and Piece use the whole-number cell that
		// Piece's exact match needs.
		Place("HQ " + x + " " + y);
		Assert.Equal(TankColor.Red.ConvertTankColor(), Piece<HQStructure>(x, y).GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void DominationLoneTankCapturesRivalDrainsAndTimerEndScores()
	{
		// Six arrow clicks pick domination, with the point placed on the first tank's start at (2,
		// -2). Three more seconds on it are not enough to take it, and 4.5 are.
		Match(6, "DOM 2 -2");
		var dom = Piece<DOMStructure>(2, -2);
		Do("wait 3");
		Assert.False(dom._isDominated);
		Do("wait 1.5");
		Assert.True(dom._isDominated);
		Assert.Equal(Tank(0), dom.currentTank);

		// Two tanks at the point hold it as it is; the rival alone drains it, then takes it.
		Tank(1).transform.position = new Vector3(3, -2);
		Do("wait 5");
		Assert.Equal(Tank(0), dom.currentTank);
		Tank(0).transform.position = new Vector3(2, -6);
		Do("wait 3");
		Assert.True(dom._isDominated);
		Do("wait 2");
		Assert.Equal(Tank(1), dom.currentTank);
		Assert.False(dom._isDominated);
		Do("wait 4.5");
		Assert.True(dom._isDominated);

		// The long wait runs the match clock out. The rival holding the point ends first with 100
		// match score and a 1 in the end screen's flags column.
		Do("wait 100");
		Assert.Equal(RaceState.Finished, BattleManager.Instance.State);
		Assert.Equal(100, BattleManager.Instance.playerList[1].matchScore);
		Assert.Equal("Player 2", GUIManager.Instance.EndGame.racers[0].transform.Find("1 Name").GetComponent<UILabel>().text);
		Assert.Equal("1", GUIManager.Instance.EndGame.racers[0].transform.Find("6 flags").GetComponent<UILabel>().text);
	}

	[Fact]
	public void DominationPointWhoseOwnerIsGoneIsNeutralAndTakenAgain()
	{
		Match(6, "DOM 2 -2");
		var dom = Piece<DOMStructure>(2, -2);
		Do("wait 4.5");
		Assert.Equal(Tank(0), dom.currentTank);
		// Destroying the owner's object leaves the point with no owner. Within half a second it
		// stops counting as dominated, and the rival then takes it in 4.5 s.
		Object.Destroy(Tank(0).gameObject);
		Do("wait 0.5");
		Assert.False(dom._isDominated);
		Tank(1).transform.position = new Vector3(3, -2);
		Do("wait 4.5");
		Assert.Equal(Tank(1), dom.currentTank);
		Assert.True(dom._isDominated);
	}

	[Fact]
	public void DominationDrawGoesToSuddenDeathAndTheNextDeathDecides()
	{
		// No point is placed, so nobody scores. The clock shows 0:0 by 110 s, and 8 s later sudden
		// death is announced with the match still on.
		Match(6);
		Do("wait 110");
		Assert.Contains("[Timer] 0:0", Shown());
		Do("wait 8");
		Assert.Contains("[BattleStatusHUD] Sudden death! Next kill wins", Shown());
		Assert.NotEqual(RaceState.Finished, BattleManager.Instance.State);
		// The first player's 2.5 s of shots make the kill that ends the sudden death, and Player 1
		// tops the end screen.
		Do("hold Keypad8 2.5", "wait 1.5");
		Assert.Equal(RaceState.Finished, BattleManager.Instance.State);
		Assert.Equal("Player 1", GUIManager.Instance.EndGame.racers[0].transform.Find("1 Name").GetComponent<UILabel>().text);
	}

	[Fact]
	public void PauseStopsTimeAndTanksResumeGoesOnCloseEndsTheMatch()
	{
		Match(0);
		// Escape pauses: time scale is 0 and the tank is disabled, so a 1 s hold leaves it where
		// it was.
		Do("key Escape");
		Assert.StartsWith("[PauseScreen]\n  ", Shown());
		Assert.Equal(0, Time.timeScale);
		Assert.False(Tank(0).enabled);
		var at = Tank(0).transform.position;
		Do("hold RightArrow 1");
		Assert.Equal(at, Tank(0).transform.position);
		// On this desktop the level blurs behind the pause screen, and clears again on resume.
		var blur = LevelController.Instance.levelCamera.GetComponent<Blur>();
		Assert.True(blur.enabled);
		Assert.Equal(6, blur.blurSize);

		// After resume, a 1 s hold moves the tank more than a unit right.
		Do("click PauseScreen OnResumeClicked", "hold RightArrow 1");
		Assert.False(blur.enabled);
		Assert.StartsWith("[HUD]", Shown());
		Assert.Equal(1, Time.timeScale);
		Assert.True(Tank(0).transform.position.x > at.x + 1);

		// The first Escape pauses again and the second closes the match to the main menu. The
		// level is destroyed and time scale is back at 1.
		Do("key Escape", "key Escape");
		Assert.StartsWith("[MainMenu]", Shown());
		Assert.False(LevelController.Instance);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EndOfMatchPodiumRestartsTheSameTrackOrGoesBackToMenu()
	{
		Match(1);
		// One arrow click picks the track that the restart checks. The first player's 22 s of
		// shots take all three of the second player's lives: 3 kills, 0 deaths.
		Do("hold Keypad8 22");
		Assert.Equal(new[] { "[EndGame]", "-", "Player 1", "3", "0", "-", "-", "-", "+100", "Player 2", "0", "3", "-", "-", "-", "+50" },
			Shown().Split('\n').Select(l => l.Trim()).Where(l => l != "").ToArray());
		// The second row's match score is drawn in green.
		Assert.Equal(Color.green, GUIManager.Instance.EndGame.racers[1].transform.Find("7 Match Score").GetComponent<UILabel>().color);

		// Restart rebuilds the same track with fresh lives, energy and kill counts.
		Do("click EndGame OnRestartClicked", "wait 1");
		Assert.StartsWith("[HUD]", Shown());
		Assert.Equal(TrackType.Map_Boom, LevelController.Instance.track);
		Assert.Contains("Player 2 rank 0 lives 3 energy 4 ", Panel(TankColor.Green));
		Assert.Equal(0, BattleManager.Instance.playerList[0].kills);

		// After 3 s and another 22 s of shots the match ends again, and Back to menu destroys the
		// level.
		Do("wait 3", "hold Keypad8 22", "click EndGame OnBackToMenuClicked", "wait 1");
		Assert.StartsWith("[MainMenu]", Shown());
		Assert.False(LevelController.Instance);
	}

	[Fact]
	public void PanelShowsNamesLivesEnergyShieldPowerupAndTheModesBases()
	{
		// Four arrow clicks pick the bases mode, so the panel shows a bases count. The 1.3 s drive
		// picks up the shield (shield 3) and then the mine, whose sprite path shows as the
		// power-up.
		Match(4, "Item_Shield 4 -2", "Item_Mine 6 -2");
		Assert.Equal("[Player Status Red] Player 1 rank 0 lives 3 energy 4 shield 0 powerup - bases 0", Panel(TankColor.Red).Trim());
		// No player has the blue colour, so there is no blue panel.
		Assert.Null(Panel(TankColor.Blue));
		Do("hold RightArrow 1.3");
		Assert.Contains("energy 4 shield 3 powerup Sprites/mine bases 0", Panel(TankColor.Red));

		// The name shows as Commander, without its trailing 1. Once the tank is out, "out" takes
		// the place of lives and energy.
		PlayerPanelController.Instance.UptateName("Commander1", TankColor.Green);
		Assert.StartsWith("[Player Status Green] Commander rank", Panel(TankColor.Green));
		Kill(1);
		Assert.Contains("Commander out bases 0", Panel(TankColor.Green));
	}
}
