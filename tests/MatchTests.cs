/*
 * Runs xunit tests that drive the boot scene with command strings (clicks, keys, pad buttons, held
 * keys and waits) through the base class's Do. They then assert on the text Shown returns and on
 * live singletons such as GUIManager, BattleManager, GameController and LevelController. The base
 * constructor boots a fresh scene for each test. Match chains the menu commands that reach a
 * running two-player match. Drive boots again itself, so one test can take several independent
 * measurements. Most checks only hold after the waits that let the engine advance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Before and in a match: player selection, track selection, driving and firing, power-ups.
public class MatchTests : GameTest
{
	/// <summary>
	/// Reads GUIManager.Instance on every access, so it follows the instance of the scene that was
	/// built last rather than one captured earlier.
	/// </summary>
	static PlayerSelectionScreen Select { get { return GUIManager.Instance.PlayerSelection; } }

	// Two players on one keyboard (Key0: keypad and arrows; F: WASD and mouse), the given track commands, then the match.
	static void Match(params string[] trackCommands)
	{
		// Alpha0 and F each ready one slot. The waits advance the engine so that each screen is up
		// before its buttons are clicked.
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "key Alpha0", "key F", "click PlayerSelection OnNextClicked", "wait 1");
		Do(trackCommands);
		// The three seconds after Next bring the match to RaceState.Playing with the HUD shown, as
		// the track-selection test checks.
		Do("click TrackSelection OnNextClicked", "wait 3");
	}

	[Fact]
	public void PlayerSelection_KeysAndMouseClaimSlots_NextGoesToTrackSelection()
	{
		Do("click MainMenu OnLocalRaceClicked", "wait 1");
		// Next is hidden while no slot is ready.
		Assert.False(Select.nextButton.activeSelf);
		// Alpha0 and F ready the first two slots and the click readies slot 4, so the third slot
		// still reads Press start.
		Do("key Alpha0", "key F", "click PlayerSelection OnPlayerReady \"PlayerSelection/Player 4\"");
		Assert.Equal(3, Select.players.Count(p => p.ready));
		Assert.Contains("Player 3\n  Press start", Shown());
		Assert.True(Select.nextButton.activeSelf);

		Do("click PlayerSelection OnNextClicked", "wait 1");
		Assert.StartsWith("[TrackSelection]", Shown());
		var players = BattleManager.Instance.playerList;
		// The clicked slot is listed third, under the same name Player 2 as the F player. Colours
		// follow list order: Red, Green, Yellow.
		Assert.Equal(new[] { "Player 1", "Player 2", "Player 2" }, players.Select(p => p.photonPlayer.name));
		Assert.Equal(new[] { TankColor.Red, TankColor.Green, TankColor.Yellow }, players.Select(p => p.color));
		Assert.Equal(PlayerInputSetup.InputType.KeyboardPad, players[0].Input.Type);
		Assert.Equal(PlayerInputSetup.InputType.KeyboardMouse, players[1].Input.Type);
	}

	[Fact]
	public void PlayerSelection_OneSlotADevice_FOnce_OneMousePlayer()
	{
		// Keypad0 after Alpha0, and a second F, add no slot: only two slots are ready, so each
		// scheme claims once.
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "key Alpha0", "key Keypad0", "key F", "key F");
		Assert.Equal(2, Select.players.Count(p => p.ready));

		// Pad 1 pressing Action3 twice readies only one slot, and Pad 2 takes the fourth.
		Do("pad \"Pad 1\" Action3", "pad \"Pad 1\" Action3", "pad \"Pad 2\" Action3");
		Assert.Equal(4, Select.players.Count(p => p.ready));
		Do("click PlayerSelection OnNextClicked", "wait 1");
		var pad = BattleManager.Instance.playerList[2];
		Assert.Equal(PlayerInputSetup.InputType.Controller, pad.Input.Type);
		Assert.Equal("Pad 1", pad.Input.playerInput.Device.Name);
		Assert.Equal("Pad 2", BattleManager.Instance.playerList[3].Input.playerInput.Device.Name);

		// Back to the menu and in again: the slots are free; one mouse player only, a ready slot stays as it is.
		Do("click TrackSelection OnBackClicked", "wait 1", "click PlayerSelection OnBackClicked", "wait 1", "click MainMenu OnLocalRaceClicked", "wait 1");
		// Going back through track selection and player selection to the menu frees every slot.
		Assert.Equal(0, Select.players.Count(p => p.ready));
		// Clicking Player 2 twice leaves it ready. The Player 3 click adds nothing because the
		// mouse already holds a slot.
		Do("click PlayerSelection OnPlayerReady \"PlayerSelection/Player 2\"", "click PlayerSelection OnPlayerReady \"PlayerSelection/Player 2\"",
			"click PlayerSelection OnPlayerReady \"PlayerSelection/Player 3\"");
		Assert.Equal(new[] { false, true, false, false }, Select.players.Select(p => p.ready));
		Do("click PlayerSelection OnNextClicked", "wait 1");
		// With one mouse player the list has a single entry, named Player 0 and coloured Green.
		Assert.Equal("Player 0", BattleManager.Instance.playerList.Single().photonPlayer.name);
		Assert.Equal(TankColor.Green, BattleManager.Instance.playerList[0].color);
	}

	// Two pads claim two slots with Action3, then drive, fire and place a power-up.
	[Fact]
	public void Pads_ClaimSlots_DriveFireAndPlacePowerUps()
	{
		// Pad B drives up half a second, then pad A fires for 1.5 s. Green still has energy 4, so
		// none of those shots hit it.
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "pad A Action3", "pad B Action3", "click PlayerSelection OnNextClicked", "wait 1",
			"click TrackSelection OnNextClicked", "wait 3", "pad B LeftStickUp 0.5", "pad A Action1 1.5", "wait 1");
		Assert.Contains("Player 2 rank 0 lives 3 energy 4", Panel(TankColor.Green));
		// Driving Green back down puts it in the line of fire, and half a second of pad A fire
		// costs it 2 energy.
		Do("pad B DPadDown 0.5", "pad A Action1 0.5", "wait 1");
		Assert.Contains("Player 2 rank 0 lives 3 energy 2", Panel(TankColor.Green));
		Place("Item_Mine 3 -2");
		// Red drives right over the mine item, then Action2 lays exactly one Mine under the
		// level's ctr object.
		Do("wait 1", "pad A DPadRight 0.3", "pad A Action2");
		Assert.Single(LevelController.Instance.ctr.GetComponentsInChildren<Mine>());
	}

	// On a phone a pad player has the touch scheme; a pause hides the power-up touch buttons, resuming brings them back.
	[Fact]
	public void Phone_PadPlayerTouchScheme_PauseHidesPowerupTouchButtonsResumeRestores()
	{
		// Booting with the phone device option gives the pad player the Mobile input type.
		Boot(null, "phone");
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "pad A Action3", "key Alpha0", "click PlayerSelection OnNextClicked", "wait 1",
			"click TrackSelection OnNextClicked", "wait 3");
		Assert.Equal(PlayerInputSetup.InputType.Mobile, BattleManager.Instance.playerList[0].Input.Type);
		var touch = MobileInput.Instance;
		Place("Item_Mine 3 -2");
		Do("wait 1", "pad A LeftStickRight 0.3");
		// While a power-up is held, the power-up touch button is on.
		Assert.True(touch.touchBtPW[0].enabled);
		Do("click PauseScreen Show");
		// Pausing turns off both the power-up button and the default touch button.
		Assert.False(touch.touchBtPW[0].enabled || touch.defaultTouchBt[0].enabled);
		Do("click PauseScreen OnResumeClicked");
		Assert.True(touch.touchBtPW[0].enabled);
		// After resuming, the power-up button is back and touchBt stays off, because the mine is
		// still held.
		Assert.False(touch.touchBt[0].enabled);
	}

	[Fact]
	public void BackAndEscape_ReturnToTheMenu()
	{
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "click PlayerSelection OnBackClicked", "wait 1");
		Assert.StartsWith("[MainMenu]", Shown());
		// Escape leaves player selection the same way Back does, and the HUD background is active
		// again at the menu.
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "key Escape", "wait 1");
		Assert.StartsWith("[MainMenu]", Shown());
		Assert.DoesNotContain("[PlayerSelection]", Shown());
		Assert.True(GUIManager.Instance.HUD.background.activeSelf);
	}

	[Fact]
	public void TrackSelection_ArrowsPickTrack_NextCreatesItsModeWithATankAPlayer()
	{
		// Two right arrows from the first track pick Map_SnowOfGlory, and Next starts that track
		// in CaptureFlag mode.
		Match("click TrackSelection OnRightArrowClicked", "click TrackSelection OnRightArrowClicked");
		Assert.Equal(GameMode.CaptureFlag, GameController.Instance.gameMode);
		Assert.Equal(TrackType.Map_SnowOfGlory, LevelController.Instance.track);
		Assert.Equal(new[] { TankColor.Red, TankColor.Green }, GameController.Instance.tankList.Select(t => t.tankAnim.color));
		// Tanks are placed by list index: tank 1 sits on spawn point 1, and tank 0 is player 0's
		// tank.
		Assert.Equal(LevelController.Instance.spawnPoints[1].position, Tank(1).transform.position);
		Assert.Same(Tank(0), BattleManager.Instance.playerList[0].tank);
		Assert.Equal(RaceState.Playing, BattleManager.Instance.State);
		Assert.StartsWith("[HUD]", Shown());
	}

	[Fact]
	public void TrackSelection_ArrowsClampAtTheEnds_BackAndEscapeGoToPlayerSelection()
	{
		var tracks = GUIManager.Instance.TrackSelection;
		// A left arrow on the first track stays on Map_FirstFury. Twelve right arrows end on
		// Map_MustFall, and one left arrow from there gives Map_OperationDustEyes.
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "key Alpha0", "click PlayerSelection OnNextClicked", "wait 1", "click TrackSelection OnLeftArrowClicked");
		Assert.Equal(TrackType.Map_FirstFury, tracks.trackType);
		for (int i = 0; i < 12; i++)
			Do("click TrackSelection OnRightArrowClicked");
		Assert.Equal(TrackType.Map_MustFall, tracks.trackType);
		Do("click TrackSelection OnLeftArrowClicked");
		Assert.Equal(TrackType.Map_OperationDustEyes, tracks.trackType);

		Do("click TrackSelection OnBackClicked", "wait 1");
		Assert.StartsWith("[PlayerSelection]", Shown());
		// Escape on track selection also returns to player selection, like the Back button.
		Do("key Alpha0", "click PlayerSelection OnNextClicked", "wait 1", "key Escape", "wait 1");
		Assert.StartsWith("[PlayerSelection]", Shown());
	}

	[Fact]
	public void Driving_HeldKeysMoveAlongTheAxes_FireHitsTheOtherTank()
	{
		Match();
		// RightArrow moves Red along x only, with y staying -2 to two decimals. W turns Green to
		// face +y and moves it up while x stays 14.
		Do("hold RightArrow 0.5");
		Assert.True(Tank(0).transform.position.x > 3);
		Assert.Equal(-2, Tank(0).transform.position.y, 2);
		Do("hold W 0.5");
		Assert.Equal("(0.0, 1.0, 0.0)", Tank(1).transform.right.ToString());
		Assert.True(Tank(1).transform.position.y > -1);
		Assert.Equal(14, Tank(1).transform.position.x, 2);

		// Out of the line of fire, then back in it.
		Do("hold Keypad8 1.5", "wait 1");
		Assert.Contains("Player 2 rank 0 lives 3 energy 4", Panel(TankColor.Green));
		Do("hold S 0.5", "hold Keypad8 0.5", "wait 1");
		Assert.Contains("Player 2 rank 0 lives 3 energy 2", Panel(TankColor.Green));
		Assert.Contains("Player 1 rank 0 lives 3 energy 4", Panel(TankColor.Red));
	}

	[Fact]
	public void Driving_BlocksAndTanksStopATank_ItemsAreDrivenOver()
	{
		// A block at x 5 and a shield item at x 7 lie on the row the tanks drive along.
		Match("click Designer Place \"Block 5 -2\"", "click Designer Place \"Item_Shield 7 -2\"");
		// Four seconds towards each other: Red stops at about 4.05, before the block. Green drives
		// over the shield (shield 3) and stops at about 5.95, on the block's far side.
		Do("hold RightArrow 4", "hold A 4");
		Assert.Contains("Player 1 rank 0 lives 3 energy 4 shield 0", Panel(TankColor.Red));
		Assert.Contains("Player 2 rank 0 lives 3 energy 4 shield 3", Panel(TankColor.Green));
		Assert.Equal(4.05f, Tank(0).transform.position.x, 0.05f);
		Assert.Equal(5.95f, Tank(1).transform.position.x, 0.05f);
		// Both back down out of the block's row. Red then drives right and stops 0.9 short of
		// Green, so a tank blocks another tank.
		Do("hold DownArrow 1", "hold S 1", "hold RightArrow 1");
		Assert.Equal(0.9f, Tank(1).transform.position.x - Tank(0).transform.position.x, 0.05f);
	}

	[Fact]
	public void Fire_AtTheTurretRate_BulletsComeBackFromThePool()
	{
		Match();
		// A 0.1 s UpArrow tap turns Red to face +y. One second of fire yields three bullets, all
		// facing up.
		Do("hold UpArrow 0.1", "hold Keypad8 1");
		var first = Object.FindObjectsOfType<Bullet>();
		Assert.Equal(3, first.Length);
		Assert.All(first, b => Assert.Equal("(0.0, 1.0, 0.0)", b.transform.right.ToString()));
		Do("wait 3");
		// FindObjectsOfType returns only active objects, so after 3 s every bullet has been
		// deactivated.
		Assert.Empty(Object.FindObjectsOfType<Bullet>());
		Do("hold Keypad8 1");
		// The next burst finds exactly the same Bullet objects, which shows they are pooled rather
		// than made anew.
		Assert.True(Object.FindObjectsOfType<Bullet>().ToHashSet().SetEquals(first));
	}

	/// <summary>
	/// Returns two distances for Red on a fresh match. Run is how far it moves during one second of
	/// RightArrow, and slide is how far it goes on in the next second with no key held.
	/// </summary>
	static (float run, float slide) Drive(string floor)
	{
		Boot();
		Match();
		// Lays the floor piece at x 2 to 11 on row -2. A null floor skips the loop, which measures
		// the plain ground.
		for (int x = 2; x < 12 && floor != null; x++)
			Place(floor + " " + x + " -2");
		float x0 = Tank(0).transform.position.x;
		Do("hold RightArrow 1");
		float x1 = Tank(0).transform.position.x;
		Do("wait 1");
		return (x1 - x0, Tank(0).transform.position.x - x1);
	}

	[Fact]
	public void Floors_IceSlides_RoadAddsSpeed()
	{
		var plain = Drive(null);
		var ice = Drive("Ice");
		var road = Drive("Road");
		// Ice slides more than three times as far as plain ground. Road runs more than 1.2 times
		// as far and slides less than ice.
		Assert.True(ice.slide > 3 * plain.slide);
		Assert.True(road.run > 1.2f * plain.run);
		Assert.True(road.slide < ice.slide);
	}

	[Fact]
	public void Bullets_BreakBlocks_InvincibleWallStopsThem()
	{
		Match();
		Place("Block 5 -2");
		Place("Wall 8 -2");
		// One shot breaks the block at 5, removing both its object and its dictStructures entry.
		// Further fire is stopped by the invincible wall at 8, so Green keeps 4 energy.
		Do("key Keypad8", "wait 1");
		Assert.Single(Object.FindObjectsOfType<Structure>());
		Assert.False(LevelController.Instance.dictStructures.ContainsKey(205));
		Do("hold Keypad8 2", "wait 1");
		Assert.True(Object.FindObjectsOfType<Structure>().Single().invincible);
		Assert.Equal(4, Tank(1).Energy);
	}

	[Fact]
	public void ZeroEnergy_Explodes_RebornAtSpawnAfterASecondInvincible_NoLivesStaysDead()
	{
		Match();
		// Green first drives left, away from its spawn point, so that the later position checks
		// show a real return to spawn.
		Do("hold A 0.5");
		var green = Tank(1);
		green.TakeHit(3, Tank(0));
		Assert.Equal(1, green.Energy);
		// Hits of 3 and then 1 use up all 4 energy: a life is lost and the tank is disabled.
		green.TakeHit(1, Tank(0));
		Assert.Equal(2, green.lifes);
		Assert.False(green.enabled);
		// At 0.8 s Green is not yet back. By 1.3 s it is at its spawn point with full energy.
		Do("wait 0.8");
		Assert.NotEqual(LevelController.Instance.spawnPoints[1].position, green.transform.position);
		Do("wait 0.5");
		Assert.Equal(LevelController.Instance.spawnPoints[1].position, green.transform.position);
		Assert.Equal(4, green.Energy);
		// A 4-point hit right after rebirth changes nothing. Green is enabled again once 2.5 s
		// have passed.
		green.TakeHit(4, Tank(0));
		Assert.Equal(4, green.Energy);
		Do("wait 2.5");
		Assert.True(green.enabled);
		Assert.Contains("lives 2 energy 4", Panel(TankColor.Green));

		// Two more kills spend the remaining lives: Green is Dead and disabled, Red is credited 3
		// kills and Green 3 deaths.
		green.TakeHit(4, Tank(0));
		Do("wait 4");
		green.TakeHit(4, Tank(0));
		Do("wait 4");
		Assert.True(green.Dead);
		Assert.False(green.enabled);
		Assert.Equal(3, BattleManager.Instance.playerList[0].kills);
		Assert.Equal(3, BattleManager.Instance.playerList[1].deaths);
	}

	[Fact]
	public void PowerUps_ABlockDropsItsItem_PickingAShieldTakesHitsFirst()
	{
		Match();
		// The block at x 4 carries a Shield. One shot breaks it and drops a single PWItem, which
		// Red picks up by driving over it.
		Place("Block 4 -2 Shield");
		Do("key Keypad8", "wait 1.5");
		Assert.Single(Object.FindObjectsOfType<PWItem>());
		Do("hold RightArrow 0.8");
		Assert.Empty(Object.FindObjectsOfType<PWItem>());
		Assert.Contains("energy 4 shield 3", Panel(TankColor.Red));

		// Green's Mouse0 fire drains Red's shield from 3 to 0 while energy stays 4, and the shield
		// turns off. The next shot takes energy.
		Do("hold A 0.3", "hold Mouse0 1", "wait 1");
		Assert.Contains("energy 4 shield 0", Panel(TankColor.Red));
		Assert.False(Tank(0).shield.enabled);
		Do("key Mouse0", "wait 1");
		Assert.Contains("energy 3 shield 0", Panel(TankColor.Red));
	}

	[Fact]
	public void TankItem_ChangesTypeTurretAndEnergy_HealthAddsFiveUpToTheMax()
	{
		Match();
		Place("Item_Tank_Thunder 3 -2");
		Do("wait 1", "hold RightArrow 0.3");
		Assert.Equal(TankType.Thunder, Tank(0).type);
		// The Thunder item swaps Red's turret for one TripleTurret with rate 0.8, and raises its
		// energy to 8.
		Assert.IsType<TripleTurret>(Tank(0).turret);
		Assert.Single(Tank(0).GetComponentsInChildren<Turret>());
		Assert.Equal(0.8f, Tank(0).turret.rate);
		Assert.Contains("energy 8", Panel(TankColor.Red));

		// 8 - 6 leaves 2. The first health item gives 2 + 5 = 7, and the second is capped at 8.
		Tank(0).TakeHit(6);
		Place("Item_Health 5 -2");
		Place("Item_Health 7 -2");
		Do("wait 1", "hold RightArrow 0.8");
		Assert.Equal(7, Tank(0).Energy);
		Do("hold RightArrow 1");
		Assert.Contains("energy 8", Panel(TankColor.Red));
	}

	[Fact]
	public void MineAndTurretItems_PlacedWithThePowerupKey_ThenTouchButtonsGoBack()
	{
		Match();
		var touch = MobileInput.Instance;
		Place("Item_Mine 3 -2");
		Do("wait 1", "hold RightArrow 0.3");
		Assert.Contains("powerup Sprites/mine", Panel(TankColor.Red));
		Assert.True(touch.touchBtPW[0].enabled);
		Assert.False(touch.touchBt[0].enabled);
		// Four Keypad7 presses lay only three mines. The panel then shows powerup -, and the touch
		// buttons swap back.
		Do("key Keypad7", "hold RightArrow 0.3", "key Keypad7", "key Keypad7", "key Keypad7");
		Assert.Equal(3, LevelController.Instance.ctr.GetComponentsInChildren<Mine>().Length);
		Assert.Contains("powerup -", Panel(TankColor.Red));
		Assert.True(touch.touchBt[0].enabled);
		Assert.False(touch.touchBtPW[0].enabled);

		// A turret: one use, on a whole cell, made by this tank.
		Place("Item_Turret 13 -2");
		// Green picks the turret item at 13. Moving up between Mouse1 presses still gives a single
		// TurretDefense at (13, -2), credited to Green.
		Do("wait 1", "hold A 0.3", "hold Mouse1 0.1", "hold W 0.2", "key Mouse1");
		var turret = LevelController.Instance.ctr.GetComponentsInChildren<TurretDefense>().Single();
		Assert.Same(Tank(1), turret.tankCreator);
		Assert.Equal(new Vector3(13, -2), turret.transform.position);
		Assert.Contains("powerup -", Panel(TankColor.Green));
	}
}
