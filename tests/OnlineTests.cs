/*
 * Runs online play through the network layer. PhotonNetwork.sent is read back by RPC method name
 * through Sent or by raw event code through Event, and other clients are scripted with join, leave
 * and from commands or by calling the event handler directly. EnterLobby boots with three credits
 * and passes the name dialog into a room. Match then has the other client join and send the map
 * event so that a match is built. Board and Credits read the server's stored leaderboards and
 * goods to check what a match posted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Online play on the Photon stand-in: what goes to the other clients is read from PhotonNetwork.sent, and the
// other clients join, leave and send with the start's commands.
public class OnlineTests : GameTest
{
	static BattleManager BM { get { return BattleManager.Instance; } }
	static WaitingPlayerScreen Lobby { get { return (WaitingPlayerScreen)GUIManager.Instance.canvasDict["WaitingPlayerScreen"]; } }
	static LevelController Level { get { return LevelController.Instance; } }
	static TankControl Tank(int i) { return BM.playerList[i].tank; }
	/// <summary>
	/// Gives each matching RPC's argument array in sending order. Raw events have no method name,
	/// so they never match here.
	/// </summary>
	static object[] Sent(string method) { return PhotonNetwork.sent.Where(m => m.method == method).Select(m => m.args).ToArray(); }
	/// <summary>
	/// A raw event's payload is its first argument, and one payload is returned per send with the
	/// given code.
	/// </summary>
	static object[] Event(byte code) { return PhotonNetwork.sent.Where(m => m.method == null && m.eventCode == code).Select(m => m.args[0]).ToArray(); }
	/// <summary>
	/// Single requires the board to hold exactly one entry, this player's. Convert.ToInt64 reads
	/// the score whatever numeric type it was stored as.
	/// </summary>
	static long Board(string name) { return Convert.ToInt64(((List<object>)GSServer.leaderboards[name]).Cast<Dictionary<string, object>>().Single()["score"]); }
	static long Credits { get { return Convert.ToInt64(GSServer.goods["credits"]); } }

	static void EnterLobby()
	{
		// Three credits, since online play needs one and the start tests count one spent.
		Boot("{\"credits\":3}");
		Do("click MainMenu OnOnlineRaceClicked", "wait 1", "click ChangeNameDialog OnOkClicked", "wait 1");
	}

	// Bob (rank 7, 900 points) joins and, as the earlier starter, sends the map; his tank is made at (14, -2).
	// A piece ("HQ 12 -2") is put in the level as a level designer would.
	static void Match(TrackType track, string piece = null)
	{
		EnterLobby();
		if (piece != null)
			Place(piece);
		// Event 4 carries the track as its int value, and the 3 s wait lets the match come up
		// before the test acts.
		Do("join Bob rank=7 points=900", "wait 0.5", "from Bob event 4 " + (int)track, "wait 3");
	}

	// 1. Online from the menu

	[Fact]
	public void OnlineAsksTheNameOnceThenGoesStraightToTheLobby()
	{
		Boot("{\"credits\":3}");
		Do("click MainMenu OnOnlineRaceClicked", "wait 1");
		Assert.StartsWith("[ChangeNameDialog]", Shown());
		// OK keeps the name. After PlayerPrefs.Save and a rebuilt boot scene, the next online
		// click skips the dialog and goes straight to the lobby.
		Do("click ChangeNameDialog OnOkClicked", "wait 1");
		Assert.StartsWith("[WaitingPlayerScreen]", Shown());
		Assert.True(PhotonNetwork.inRoom);

		PlayerPrefs.Save();
		BootScene.Build("{\"credits\":3}");
		Do("wait 0.5", "click MainMenu OnOnlineRaceClicked", "wait 1");
		Assert.StartsWith("[WaitingPlayerScreen]", Shown());
		Assert.True(PhotonNetwork.inRoom);
	}

	[Fact]
	public void OnlineNeedsACreditAndANetworkAndConnectsFromTheLobby()
	{
		// Without a Boot giving credits, the menu refuses online play.
		Do("click MainMenu OnOnlineRaceClicked", "wait 1");
		Assert.Contains("You need a credit to play online", Shown());

		Boot("{\"credits\":3}");
		// With the network off the lobby is never reached. Once it is back on, the same click
		// joins a room.
		Do("network off", "click MainMenu OnOnlineRaceClicked", "wait 1");
		Assert.Contains("No internet connection", Shown());
		Assert.DoesNotContain("[WaitingPlayerScreen]", Shown());

		Do("network on", "click MainMenu OnOnlineRaceClicked", "wait 1");
		Assert.Contains("[WaitingPlayerScreen]", Shown());
		Assert.True(PhotonNetwork.inRoom);
	}

	// 2. Lobby

	[Fact]
	public void LobbySlotsFollowTheRoomAndRaceNeedsTwo()
	{
		EnterLobby();
		// In a room of four, slot 0 is this player with name, 3 credits and a desktop texture, and
		// empty slots show a placeholder name. Race stays off until a second player is in.
		Assert.Equal(4, PhotonNetwork.room.maxPlayers);
		var slots = Lobby.players;
		Assert.Equal(new[] { "Player", "3", "Player 2" }, new[] { slots[0].playerName.text, slots[0].credits.text, slots[1].playerName.text });
		Assert.Equal("Textures/DESK_linux", slots[0].platform.mainTexture.name);
		Assert.False(Lobby.nextBt.isEnabled);

		Do("join Bob credits=7 platform=Android");
		// Substring(9) cuts the nine-character "Textures/" prefix seen on slot 0's texture name.
		Assert.Equal(new[] { "Bob", "7", "MOBILE_android" }, new[] { slots[1].playerName.text, slots[1].credits.text, slots[1].platform.mainTexture.name.Substring(9) });
		Assert.Contains("Waiting for opponents - (2)", Shown());
		Assert.True(Lobby.nextBt.isEnabled);

		Do("leave Bob");
		Assert.Equal("Player 2", slots[1].playerName.text);
		Assert.Contains("Waiting for opponents - (1)", Shown());
		Assert.False(Lobby.nextBt.isEnabled);
	}

	[Fact]
	public void LobbyJoinsARoomAlreadyOpen()
	{
		Boot("{\"credits\":3}");
		// The other client is in the room before this one joins, so it holds slot 0 and this
		// player slot 1.
		Do("join Bob", "click MainMenu OnOnlineRaceClicked", "wait 1", "click ChangeNameDialog OnOkClicked", "wait 1");
		Assert.Equal(2, PhotonNetwork.room.playerCount);
		Assert.Equal(new[] { "Bob", "Player" }, Lobby.players.Take(2).Select(s => s.playerName.text));
		Assert.True(Lobby.nextBt.isEnabled);
	}

	[Fact]
	public void AFullRoomRefusesAJoin()
	{
		EnterLobby();
		// The fifth join finds the four-player room full and never shows. After a new boot with
		// four others already in, this client's own join fails too.
		Do("join Bob", "join Carl", "join Dan", "join Eve");
		Assert.Equal(4, PhotonNetwork.room.playerCount);
		Assert.Equal(new[] { "Player", "Bob", "Carl", "Dan" }, Lobby.players.Select(s => s.playerName.text));

		Boot("{\"credits\":3}");
		Do("join Bob", "join Carl", "join Dan", "join Eve", "click MainMenu OnOnlineRaceClicked", "wait 1", "click ChangeNameDialog OnOkClicked", "wait 1");
		Assert.False(PhotonNetwork.inRoom);
	}

	// 3. Starting

	[Fact]
	public void RaceCountsDownThenSendsAndBuildsAMapForACredit()
	{
		EnterLobby();
		Do("join Bob", "click WaitingPlayerScreen OnRaceClicked");
		// Both clients send event 3 with a number, and the lower one is the earlier starter. Here
		// the other's value is one more than ours, so this client sends the map.
		double mine = (double)Event(3).Single();
		BM.EvtSender.OnEvent(3, mine + 1, PhotonNetwork.playerList[1].ID);
		Do("wait 1");
		// One second in, the countdown shows 2 and no map has gone out. By 3.5 s event 4 is out,
		// the level is built from it with two tanks, and a credit is spent (3 to 2).
		Assert.Contains("Starting in 2", Shown());
		Assert.Empty(Event(4));

		Do("wait 2.5");
		var track = (TrackType)(int)Event(4).Single();
		Assert.Contains(track, GameBalance.Instance.maps);
		Assert.Equal(track, Level.track);
		Assert.Equal(2, GameController.Instance.tankList.Count);
		Assert.Equal(2, Credits);
		Assert.StartsWith("[HUD]", Shown());
	}

	[Fact]
	public void LaterStarterOnlyCountsDownAndBuildsTheMapItReceives()
	{
		EnterLobby();
		Do("join Bob", "click WaitingPlayerScreen OnRaceClicked");
		int bob = PhotonNetwork.playerList[1].ID;
		// A value one less than ours makes the other client the earlier starter. This one counts
		// down but sends no map, builds no level and keeps its 3 credits until event 4 arrives,
		// and only then spends one.
		BM.EvtSender.OnEvent(3, (double)Event(3).Single() - 1, bob);
		Do("wait 1");
		Assert.Contains("Starting in 2", Shown());
		Do("wait 3");
		Assert.Empty(Event(4));
		Assert.False(Level);
		Assert.Equal(3, Credits);

		BM.EvtSender.OnEvent(4, (int)TrackType.Map_Maze, bob);
		Do("wait 1");
		Assert.Equal(TrackType.Map_Maze, Level.track);
		Assert.Equal(2, Credits);
	}

	[Fact]
	public void AbortGoesToTheMenuAndConnectsAgain()
	{
		EnterLobby();
		// Abort drops the connection at once and is connected again within a second, though not in
		// a room.
		Do("click WaitingPlayerScreen OnAbortClicked");
		Assert.StartsWith("[MainMenu]", Shown());
		Assert.False(PhotonNetwork.connected);
		Do("wait 1");
		Assert.True(PhotonNetwork.connected);
		Assert.False(PhotonNetwork.inRoom);
	}

	// 4. In the match

	[Fact]
	public void ShotsAreSentAndOnlyTheHitTanksOwnerAppliesTheDamage()
	{
		Match(TrackType.Map_FirstFury);
		Do("key Mouse0", "wait 1.5");
		// The shot goes out as event 2 whose first value is its start point, x 2.6, ahead of the
		// tank at x 2. No bullet remains afterwards, and the other tank's copy keeps its 4 energy.
		Assert.Equal(2.6f, ((Vector3)((object[])Event(2).Single())[0]).x, 3);
		Assert.Empty(Object.FindObjectsOfType<Bullet>());
		Assert.Equal(4, Tank(1).Energy);

		// A received shot from (13, -2) heading left hits this client's tank. Energy goes from 4
		// to 3, and UpdateLife is sent with lives 3, energy 3 and 0 as shorts.
		Do("from Bob event 2 13,-2,0 -1,0,0", "wait 1.5");
		Assert.Equal(3, Tank(0).Energy);
		Assert.Equal(new object[] { (short)3, (short)3, (short)0 }, Sent("UpdateLife").Single());

		// A Thunder tank's shot is sent too, and a received one fires its three bullets.
		Do("click Designer Place \"Item_Tank_Thunder 2 -2\"", "wait 1", "key Mouse0", "wait 1.5");
		Assert.Equal(2, Event(2).Length);
		// The received ChangeTankType makes the sender's copy a Thunder tank, so its next received
		// shot spawns three bullets.
		Do("from Bob rpc ChangeTankType " + (int)PWType.Tank_Thunder, "from Bob event 2 13,-2,0 -1,0,0", "wait 0.2");
		Assert.Equal(3, Object.FindObjectsOfType<Bullet>().Length);
	}

	[Fact]
	public void OwnTankSendsItsPowerUpsDefenseAndFall()
	{
		Match(TrackType.Map_FirstFury);
		// Items placed on the own tank's cell at (2, -2) are picked up at once. Mouse1 then lays
		// the mine.
		Do("click Designer Place \"Item_Tank_Thunder 2 -2\"", "wait 1");
		Assert.Equal(TankType.Thunder, Tank(0).type);
		Do("click Designer Place \"Item_Mine 2 -2\"", "wait 1", "key Mouse1");
		// Each pickup sends ChangeTankType or ActivatePW, the laid mine sends SpawnDefense with
		// its type as the second argument, and DestroyItem goes out twice.
		Assert.Equal(new object[] { (int)PWType.Tank_Thunder }, Sent("ChangeTankType").Single());
		Assert.Equal(new object[] { (int)PWType.Mine }, Sent("ActivatePW").Single());
		Assert.Equal((short)PWType.Mine, ((object[])Sent("SpawnDefense").Single())[1]);
		Assert.Equal(2, Sent("DestroyItem").Length);

		// Driving 1 s into the hole at (4, -2) sends one HoleFX and a Die with killer -1 and the
		// hole as death type.
		Do("click Designer Place \"Hole 4 -2\"", "hold D 1", "wait 2");
		Assert.Single(Sent("HoleFX"));
		Assert.Equal(new object[] { -1, (short)DeathType.Hole }, Sent("Die").Single());
	}

	[Fact]
	public void ReceivedTankMessagesChangeTheSendersCopyOnly()
	{
		Match(TrackType.Map_FirstFury);
		var b = Tank(1);
		// UpdateLife's arguments are lives, energy and a third value, and only the sender's tank
		// copy changes.
		Do("from Bob rpc UpdateLife 2 3 0");
		Assert.Equal(new[] { 2, 3 }, new[] { b.lifes, b.Energy });
		Do("from Bob rpc ChangeTankType " + (int)PWType.Tank_Overload);
		Assert.Equal(TankType.Overload, b.type);
		Do("from Bob rpc ActivatePW " + (int)PWType.Turret, "from Bob rpc SpawnDefense 10,-6 " + (int)PWType.Turret);
		Assert.Equal(b, Object.FindObjectsOfType<TurretDefense>().Single().tankCreator);
		Do("from Bob rpc HoleFX");
		Assert.False(b.enabled);
		// With 1 as the killer argument, the kill is credited to this client's player entry.
		Do("from Bob rpc Die 1 0");
		Assert.Equal(1, b.lifes);
		Assert.Equal(1, BM.playerList[0].kills);
		// Only this client's own tank's state goes out, at the send rate: where it stands, unmoved, facing right.
		Assert.Equal(new[] { "OnPhotonSerializeView" }, PhotonNetwork.sent.Select(m => m.method).Distinct());
		Assert.Equal(new object[] { new Vector3(2, -2, 0), Vector2.zero, new Vector2(1, 0) }, PhotonNetwork.sent.Last().args);
	}

	[Fact]
	public void StructureAndItemDeathsAreSentAndReceived()
	{
		Match(TrackType.Map_FirstFury);
		// Structure ids are -y times 100 plus x: (5, -2) gives 205, (8, -8) gives 808 and (9, -8)
		// gives 809. The shot breaks the block at (5, -2).
		Do("click Designer Place \"Block 5 -2 Shield\"", "click Designer Place \"Block 8 -8 Health\"", "click Designer Place \"Block 9 -8 Mine\"", "key Mouse0", "wait 1.5");
		Assert.Equal(new object[] { (short)205 }, Sent("DestroyStructure").Single());
		// Event 1 carries the dropped item's position, its type and the block's id.
		Assert.Equal(new object[] { new Vector3(5, -2, 0), (short)PWType.Shield, (short)205 }, (object[])Event(1).Single());
		Do("wait 0.5", "key Mouse0", "wait 0.5");
		// The next shot sends DestroyItem for id 205 with true as its second argument.
		Assert.Equal(new object[] { (short)205, true }, Sent("DestroyItem").Single());

		// Bob broke the block at (8, -8): its death, then its item; then he picks the item.
		Do("from Bob rpc DestroyStructure 808", "from Bob event 1 8,-8,0 (short)" + (int)PWType.Health + " (short)808");
		Assert.False(Level.dictStructures.ContainsKey(808));
		var item = Level.dictItems[808];
		// Received with false, DestroyItem removes the item here without any further message.
		Do("from Bob rpc DestroyItem 808 false");
		// An item whose block still stands here comes from the block.
		Do("from Bob event 1 9,-8,0 (short)" + (int)PWType.Mine + " (short)809");
		Assert.False(item);
		Assert.Equal(PWType.Mine, Level.dictItems[809].type);
	}

	[Fact]
	public void DominationAndBaseDamageAreSentByTheOwnerAndReceived()
	{
		// Bob's headquarters in the level is his from the start, in a first online match too.
		Match(TrackType.Map_GoodDayWin, "HQ 12 -2");
		var hq = Object.FindObjectOfType<HQStructure>();
		Assert.Equal(Tank(1), hq.tank);
		// DOM points get ids 202 and 214 and the base at (12, -2) id 212. The shot takes the base
		// to 4, and SyncBaseEnergy goes out with 212 and 1.
		Do("click Designer Place \"DOM 2 -2\"", "click Designer Place \"DOM 14 -2\"", "key Mouse0", "wait 4");
		Assert.Equal(4, hq.energy);
		Assert.Equal(new object[] { (short)212, (short)1 }, Sent("SyncBaseEnergy").Single());
		// A received SyncBaseEnergy sets the energy outright, here to 2.
		Level.SyncBaseEnergy(212, 2);
		Assert.Equal(2, hq.energy);

		var bobs = (DOMStructure)Level.dictStructures[214];
		Assert.False(bobs._isDominated);
		// A received DominateStructure marks point 214 and is not sent back. This client's own
		// capture of 202 after 4 s is sent, with 100.
		Level.DominateStructure(214, 100);
		Assert.True(bobs._isDominated);
		Assert.Empty(Sent("DominateStructure"));
		Do("wait 4");
		Assert.True(((DOMStructure)Level.dictStructures[202])._isDominated);
		Assert.Equal(new object[] { (short)202, (short)100 }, Sent("DominateStructure").Single());
		Assert.Single(Sent("SyncBaseEnergy"));

		// A received killing hit is Bob's side's: the base is nobody's here, though this player hit it last.
		Do("key Mouse0", "wait 4");
		// The shot takes the base from 2 to 1 here. The received SyncBaseEnergy then leaves the
		// base gone within a second, with no extra score for this player.
		Assert.Equal(1, hq.energy);
		Level.SyncBaseEnergy(212, 1);
		Do("wait 1");
		Assert.False(hq);
		Assert.Equal(0, GameController.Instance.GetGameMode().GetExtraScore(Tank(0)));
	}

	[Fact]
	public void FlagCapturesAreSentByTheOwnerAndReceived()
	{
		Match(TrackType.Map_SnowOfGlory);
		// FlagBase ids are 202 and 214. A received capture at 214 scores for the other tank and is
		// not sent back. A flag placed on this client's base at 202 scores for it and is sent.
		var mode = (GMCaptureFlag)GameController.Instance.GetGameMode();
		Do("click Designer Place \"FlagBase 2 -2\"", "click Designer Place \"FlagBase 14 -2\"", "wait 3.5");
		Level.OnFlagCaptured(214);
		Assert.Equal(1, mode.GetExtraScore(Tank(1)));
		Assert.Empty(Sent("OnFlagCaptured"));
		Do("click Designer Place \"Flag 2 -2\"", "wait 0.5");
		Assert.Equal(1, mode.GetExtraScore(Tank(0)));
		Assert.Equal(new object[] { (short)202 }, Sent("OnFlagCaptured").Single());
	}

	// 5. Remote movement

	[Fact]
	public void RemoteTankStaysPutWhileSilentAndIsDrawnATenthOfASecondBehindItsStates()
	{
		Match(TrackType.Map_FirstFury);
		var tr = Tank(1).transform;
		Do("wait 2");
		// With no state received, the other tank stays where it was made, at (14, -2).
		Assert.Equal(new Vector3(14, -2, 0), tr.position);
		// The state goes out at the command's last frame (commands end on the send rate's tenths) and is reached a tenth later.
		Do("from Bob state 4,-2,0 0,0 -1,0");
		// The state at x 4 is reached over five steps of two units each, 14 to 12, 10, 8, 6, 4,
		// and then held.
		Assert.Equal(new[] { 12, 10, 8, 6, 4, 4.0 }, Enumerable.Range(0, 6).Select(_ => { Engine.Step(); return Math.Round(tr.position.x, 3); }));

		// Bob's client stops sending. Only the newest twenty states are kept: a time before all of them shows the oldest kept.
		Do("leave Bob");
		// Twenty-five states at 1 to 25 s ahead are delivered. Only the newest twenty, x 6 to 25,
		// are kept, so the current time, before all of them, draws the oldest kept, x 6.
		for (int i = 1; i <= 25; i++)
			Tank(1).photonView.Deliver(PhotonNetwork.time + i, new Vector3(i, -4, 0), Vector2.zero, new Vector2(1, 0));
		Engine.Step();
		Assert.Equal(6f, tr.position.x, 3);
	}

	[Fact]
	public void RemoteTankIsExtrapolatedForHalfASecondThenEasedTowardThatPoint()
	{
		Match(TrackType.Map_FirstFury);
		Do("leave Bob");
		var view = Tank(1).photonView;
		var tr = Tank(1).transform;
		Engine.Run(1.2f);
		// A motionless state a second old at x 0 moves the tank only from 14 to 12.6 in one step,
		// a tenth of the way.
		view.Deliver(PhotonNetwork.time - 1, new Vector3(0, -2, 0), Vector2.zero, new Vector2(1, 0));
		Engine.Step();
		Assert.Equal(12.6f, tr.position.x, 2);
		// A state 0.2 s old moving at 5 per second puts the tank at 0.6, past its sent x 0 along
		// its velocity.
		view.Deliver(PhotonNetwork.time - 0.2, new Vector3(0, -4, 0), new Vector2(5, 0), new Vector2(1, 0));
		Engine.Step();
		Assert.Equal(0.6f, tr.position.x, 2);
	}

	// 6. The end

	[Fact]
	public void LosingPostsTheScoreToThePodiumAndRestartGoesBackToTheLobby()
	{
		Match(TrackType.Map_FirstFury);
		// Each TakeHit of 10 kills the own tank and sends Die, and the third ends its lives and
		// the match.
		Do("click Tank(Clone) TakeHit 10", "wait 4", "click Tank(Clone) TakeHit 10", "wait 4", "click Tank(Clone) TakeHit 10", "wait 1");
		Assert.Equal(3, Sent("Die").Length);
		var nl = Environment.NewLine + "  ";
		// The other client's 900 points plus the winner's +100 make its 1000. This player's 3
		// deaths and 50 points show with +50.
		Assert.Contains(string.Join(nl, "Bob", "0", "0", "7", "1000", "-", "+100", "Player", "0", "3", "0", "50", "-", "+50"), Shown());
		// A lost match posts highscore 50, no win, no kill and one match. The credit spent at the
		// start leaves 2.
		Assert.Equal(new long[] { 50, 0, 0, 1, 2 }, new[] { Board("highscore"), Board("total_wins"), Board("total_kills"), Board("total_matches"), Credits });

		// Restart from an online end screen goes back to the lobby and the same room, and the
		// level is destroyed.
		Do("click EndGame OnRestartClicked", "wait 1");
		Assert.StartsWith("[WaitingPlayerScreen]", Shown());
		Assert.True(PhotonNetwork.inRoom);
		Assert.False(Level);
	}

	[Fact]
	public void WinningEarnsACreditAndBackToMenuLeavesTheRoom()
	{
		Match(TrackType.Map_FirstFury);
		for (int i = 0; i < 3; i++)
			Do("from Bob rpc Die 1 0", "wait 2");
		Assert.Contains("+100", Shown());
		// A win posts highscore 100, one win, three kills and one match. The credit spent and the
		// one earned leave 3.
		Assert.Equal(new long[] { 100, 1, 3, 1, 3 }, new[] { Board("highscore"), Board("total_wins"), Board("total_kills"), Board("total_matches"), Credits });

		Do("click EndGame OnBackToMenuClicked", "wait 1");
		Assert.StartsWith("[MainMenu]", Shown());
		Assert.False(PhotonNetwork.inRoom);
		// Back to menu leaves the room but stays connected.
		Assert.True(PhotonNetwork.connected);
	}
}
