using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Sets up races: the players, their tanks at the level's spawn points, the online room.
public class BattleManager : MonoBehaviour
{
	public static BattleManager Instance;

	public RaceMode battleMode;
	public List<PhotonPlayer> photonPlayers = new List<PhotonPlayer>();
	public List<Player> playerList = new List<Player>();
	public int myParticipantId = -1;
	public EventSender EvtSender;

	public event Action<RaceState> OnRaceStateChanged;

	RaceState state = RaceState.Ready;
	int maxPlayers;

	public RaceState State
	{
		get { return state; }
		set
		{
			state = value;
			if (OnRaceStateChanged != null)
				OnRaceStateChanged(state);
		}
	}

	void Awake()
	{
		Instance = this;
		EvtSender = new EventSender();
		PhotonNetwork.OnEventCall = EvtSender.OnEvent;
	}

	public void SetPlayerList(List<Player> list)
	{
		playerList = list;
	}

	public void CreateLocalRace()
	{
		GameController game = GameController.Instance;
		LevelController level = LevelController.Instance;
		if (battleMode == RaceMode.Campaign)
			game.gameMode = GameMode.Campaign;

		// The same list: the level's bases already hold it while they wait for the tanks.
		game.tankList.Clear();
		PlayerPanelController.Instance.Init(playerList);

		for (int i = 0; i < playerList.Count; i++)
		{
			Player player = playerList[i];
			player.kills = player.deaths = player.matchScore = 0;
			player.draw = false;

			Transform spawnPoint = level.spawnPoints[i];
			GameObject go = (GameObject)Instantiate(game.tankPrefab, spawnPoint.position, spawnPoint.rotation);
			go.transform.parent = level.ctr;
			TankControl tank = go.GetComponent<TankControl>();
			tank.playerNum = i;
			if (battleMode == RaceMode.Online)
			{
				// Each player's tank is owned by that player's client.
				tank.photonView.viewID = player.photonPlayer.ID * 1000 + 1;
				tank.photonView.ownerId = player.photonPlayer.ID;
			}

			player.tank = tank;
			game.tankList.Add(tank);
			game.tankDict[player.photonPlayer.ID] = tank;
			tank.StartCoroutine(tank.SetupWait(player));
		}

		BaseInput.SelectInput(game.gameObject);
		GUIManager.Instance.HUD.Show();
		State = RaceState.Playing;
		StartCoroutine(StartMode());
	}

	IEnumerator StartMode()
	{
		// The mode starts once every tank has taken its player's setup.
		while (!AllPlayersSetup())
			yield return null;

		GameController.Instance.GetGameMode().StartGame();
		if (GameController.onMatchStarted != null)
			GameController.onMatchStarted();
	}

	public bool AllPlayersSetup()
	{
		return playerList.TrueForAll(p => p.tank != null && p.tank.Ready);
	}

	public Player GetPlayer(TankControl tank)
	{
		return playerList.Find(p => p.tank == tank);
	}

	public Player GetPlayer(int id)
	{
		return playerList.Find(p => p.photonPlayer.ID == id);
	}

	public void FinishMatch()
	{
		GameController.Instance.ClearLevel();
		if (battleMode == RaceMode.Online && PhotonNetwork.inRoom)
			PhotonNetwork.LeaveRoom();
		State = RaceState.Ready;
	}

	#region Online
	public void CreateOnlineGame(int p_maxPlayers)
	{
		maxPlayers = p_maxPlayers;
		State = RaceState.SettingUp;
		PhotonNetwork.JoinRandomRoom();
	}

	void OnPhotonRandomJoinFailed()
	{
		PhotonNetwork.CreateRoom(null, new RoomOptions() { maxPlayers = (byte)maxPlayers }, null);
	}

	void OnPhotonCreateRoomFailed()
	{
		State = RaceState.SetupFailed;
	}

	void OnJoinedRoom()
	{
		myParticipantId = PhotonNetwork.player.ID;
		UpdatePhotonPlayers();
	}

	void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		if (State == RaceState.SettingUp)
			UpdatePhotonPlayers();
	}

	void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		if (State == RaceState.SettingUp)
			UpdatePhotonPlayers();
	}

	void UpdatePhotonPlayers()
	{
		photonPlayers = new List<PhotonPlayer>(PhotonNetwork.playerList);
		// Raised again so the lobby shows the new list.
		State = RaceState.SettingUp;
	}

	// Tells the room whether this client has the map, with its rank and points for the podium and
	// its credits and platform for the lobby.
	public void PlayerHaveMap(bool haveMap)
	{
		ExitGames.Client.Photon.Hashtable props = new ExitGames.Client.Photon.Hashtable();
		props["map"] = haveMap;
		props["credits"] = GSManager.Instance.creditsHandler.Credits;
		props["platform"] = Application.platform.ToString();
		props["rank"] = LeaderboardController.Instance.rank;
		props["points"] = LeaderboardController.Instance.totalScore;
		PhotonNetwork.player.SetCustomProperties(props);
	}

	// Every client builds the same track with a tank per room player, in the order of their ids.
	public IEnumerator SyncTrack(TrackType track)
	{
		GUIManager.Instance.Loading.ShowLoading(Localization.Get("loading"));
		yield return new WaitForEndOfFrame();
		// The players are listed before the level wakes: its bases wait for a tank per player.
		photonPlayers = new List<PhotonPlayer>(PhotonNetwork.playerList);
		photonPlayers.Sort((a, b) => a.ID.CompareTo(b.ID));
		playerList = new List<Player>();
		foreach (PhotonPlayer photonPlayer in photonPlayers)
		{
			PlayerInputSetup input = photonPlayer.isLocal ? GameController.Instance.inputList[0] : null;
			Player player = new Player(input, photonPlayer.ID, photonPlayer.name);
			player.photonPlayer = photonPlayer;
			player.color = (TankColor)playerList.Count;
			player.rank = GetProperty(photonPlayer, "rank");
			player.points = GetProperty(photonPlayer, "points");
			playerList.Add(player);
		}

		GameController.Instance.CreateTrack((int)track);
		PlayerHaveMap(true);
		yield return new WaitForSeconds(0.1f);
		CreateLocalRace();
		GUIManager.Instance.Loading.HideLoading(Localization.Get("loading"));
	}

	int GetProperty(PhotonPlayer photonPlayer, string key)
	{
		return photonPlayer.customProperties.ContainsKey(key) ? Convert.ToInt32(photonPlayer.customProperties[key]) : 0;
	}
	#endregion
}
