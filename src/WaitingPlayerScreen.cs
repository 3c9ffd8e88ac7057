/*
 * The online lobby shown while Photon matchmaking runs. ShowCars copies
 * BattleManager.photonPlayers into the four widgets and enables the race button once more than one
 * player is present. Pressing it makes this client master: it broadcasts its Photon start time and
 * counts down three seconds. A client that receives an earlier time drops master and only shows
 * the countdown. The master then picks a map, broadcasts it, hides, lets BattleManager sync the
 * track and consumes one credit. Abort disconnects, returns to the main menu and reconnects after
 * 0.3 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.ootii.Messages;

public class WaitingPlayerScreen : BaseCanvas {
	
	public PlayerSelectWidget[] players;	
	public UILabel photonTotalPlayersLB, serverLB, timeLB;
	public UIButton nextBt;	
	float waitTime;
	double readyTimer;	
	double startTime;
	bool master;
    public bool raceStarted;
    public UIWidget ctr;
	
	public override void Start ()
	{
		base.Start ();		
		BattleManager.Instance.OnRaceStateChanged +=HandleOnRaceStateChanged;
        TransformSetter.SetLocalPositionZ(panel.transform, 1500);
        enteringRace = false;

	}

    private void Update()
    {
        // Any state other than Connected or InitializingApplication is shown by name in the timer
        // label.
        if (PhotonNetwork.connectionState != ConnectionState.Connected && PhotonNetwork.connectionState != ConnectionState.InitializingApplication)
        {
            timeLB.text = PhotonNetwork.connectionState.ToString();
            timeLB.enabled = true;
        }
        
    }

    public override void Show()
    {
        base.Show();


        waitTime = Time.time;
        enteringRace = true;
        
        foreach (var player in players)
        {
            player.Restart();
        }

        UpdateTotalPlayers();
        nextBt.isEnabled = false;
        
        BattleManager.Instance.photonPlayers = new List<PhotonPlayer>();
        ShowCars();

        // A blank Photon name is replaced by a random one, which is also stored as the local user
        // name.
        if (string.IsNullOrEmpty(PhotonNetwork.player.name))
        {
            string playerName = ConversorUtil.GetRandomName();
            UserManager.instance.userName = PhotonNetwork.player.name = playerName;
        }

        BattleManager.Instance.PlayerHaveMap(false);
        master = true;
        // Infinity means no local race request yet, so OnSyncTimeReceived accepts any incoming
        // time.
        startTime = double.PositiveInfinity;
        timeLB.enabled = false;
        raceStarted = false;
        MonoEx.WaitForSecondsAndDo(this, 0.1f, FixAnchors);
        MonoEx.WaitForSecondsAndDo(this, 0.2f, FixPanel);
    }



    void FixAnchors()
    {
        int width = (int)ctr.localSize.x;
        players[0].GetComponent<UISprite>().rightAnchor.absolute = width / 4;
        players[3].GetComponent<UISprite>().width = width / 4;
        TransformSetter.SetLocalPositionZ(panel.transform, 700);
    }

    void FixPanel()
    {
        TransformSetter.SetLocalPositionZ(panel.transform, 700);
        GUIManager.Instance.HUD.background.SetActive(false);
    }
	
	public override void Hide ()
	{
		base.Hide ();
        enteringRace = false;
		abortingRace = false;
	}
	
	void UpdateTotalPlayers(){
        photonTotalPlayersLB.text = Localization.Get("waitOpp") + " - " + PhotonNetwork.countOfPlayers.ToString("(0)");

        string serverText = Localization.Get("OnServer") + " " + Localization.Get("server_" + PhotonNetwork.networkingPeer.CloudRegion.ToString());
        string roomText = string.Empty;
        if (PhotonNetwork.inRoom)
        {
            roomText = Localization.Get("OnRoom") + " " + PhotonNetwork.room.name;
        }

        serverLB.text = serverText + "\n" + roomText;
	}
	
	
	
	
	void HandleOnRaceStateChanged(RaceState state)
	{
		// Refreshes the widgets when BattleManager's State is SettingUp or SetupFailed.
		switch(BattleManager.Instance.State){
			case RaceState.SettingUp:
				ShowCars();
				break;
			case RaceState.SetupFailed:
				ShowCars();
				break;
		}
	}
	
	void OnConnectedToMaster(){
        // When connected to master while entering the lobby and not yet in a room, asks
        // BattleManager to create an online game.
        if (PhotonNetwork.inRoom || !enteringRace)
        {
            return;
        }

        if(Debug.isDebugBuild){
            Debug.Log("Wait OnConnectedToMaster");
        }
		

        timeLB.enabled = false;
        
        BattleManager.Instance.CreateOnlineGame(4);

	}
	
	public void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		readyTimer = 3;
        timeLB.enabled = false;
	}
	
	public void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		if(BattleManager.Instance.State==RaceState.Ready||
		   BattleManager.Instance.State==RaceState.Aborted||
		   BattleManager.Instance.State==RaceState.SetupFailed){
			
			if(Debug.isDebugBuild){
				Debug.Log("PlayerDisconnected "+otherPlayer.name);				
			}
			BattleManager.Instance.photonPlayers = new List<PhotonPlayer>(PhotonNetwork.playerList);
			ShowCars();
		}
        // If players leave during a started race request and only one remains, the request resets
        // and this client may start again.
        if (raceStarted && BattleManager.Instance.photonPlayers.Count == 1)
        {
            raceStarted = false;
            master = true;
        }
        UpdateTotalPlayers();
	}
	
	/// <summary>
	/// Fills widgets in order with each Photon player's name, plus credits and platform from custom
	/// properties. The remaining widgets get placeholders; for example, with one player, widgets 1
	/// to 3 read Player 2 to Player 4.
	/// </summary>
	void ShowCars(){
		int i  = 0;
		int credits = -1;
		string platform= string.Empty;
		foreach(var p in BattleManager.Instance.photonPlayers){
			players[i].Ready();
			players[i].SetPlayerName(p.name);
			if(p.customProperties.ContainsKey("credits")){
				credits = System.Convert.ToInt32(p.customProperties["credits"]);
			}
			players[i].SetCredits(credits);

            if (p.customProperties.ContainsKey("platform"))
            {
                platform = System.Convert.ToString(p.customProperties["platform"]);
            }
            players[i].SetPlatform(platform);
			i++;
		}		
		for(int j =i;j<4;j++){
			players[j].Restart();
			players[j].SetPlayerName( "Player "+(j+1));
		}
		
		nextBt.isEnabled = (BattleManager.Instance.photonPlayers.Count>1);
		UpdateTotalPlayers();

		
	}
	
	public void OnRaceClicked(){
        // Ignored while a race request is running, or after a peer's earlier request has made this
        // client non-master.
        if (raceStarted)
        {
            return;
        }
        if (!master)
        {
            Debug.Log("OnRaceClicked Another player started race");
            return;
        }
		
		nextBt.isEnabled = false;
        raceStarted = true;
		StartCoroutine(SyncPlayers());
		UnityEngine.Analytics.Analytics.CustomEvent("Online", new Dictionary<string, object>
		{
		    { "wait_time", Time.time - waitTime }
		});
		
	}
	
	
	
	/// <summary>
	/// The non-master countdown only displays, counting 3 s of frame time. It stops early if the
	/// race request is cancelled.
	/// </summary>
	IEnumerator StartCounter(){		
		nextBt.isEnabled = false;
		timeLB.enabled = true;
		readyTimer = 3;
		while(readyTimer>0){
			timeLB.text = Localization.Get("start_in")+" "+readyTimer.ToString("0");
			readyTimer -= Time.deltaTime;
			yield return 0;
            if (!raceStarted)
            {
                timeLB.enabled = false;
                yield break;
            }
		}
		timeLB.enabled = false;
	}
	
	/// <summary>
	/// The master stamps PhotonNetwork.time, broadcasts it and counts 3 s. It stops if it loses
	/// master or the race is cancelled; otherwise it creates the track.
	/// </summary>
	IEnumerator SyncPlayers(){
		startTime = PhotonNetwork.time;
		BattleManager.Instance.EvtSender.BroadCastSyncTime(startTime);
		timeLB.enabled = true;
		readyTimer = 3;
		while(readyTimer>0){
			timeLB.text = Localization.Get("start_in")+" "+readyTimer.ToString("0");
			readyTimer -= Time.deltaTime;
			if(!master){
				yield break;
			}
            if (!raceStarted)
            {
                timeLB.enabled = false;
                yield break;
            }
			yield return 0;
		}
		StartCoroutine(CreateTrack());
	}
	
	IEnumerator CreateTrack(){
		TrackType trackType;
		// In the editor a map can be forced. Otherwise the map is a random entry among the first
		// ten, since integer Random.Range excludes 10.
		if(Application.isEditor && GameBalance.Instance.forceOnlineMap!= TrackType.NONE ){
			trackType = GameBalance.Instance.forceOnlineMap ;
		}
		else{
			trackType = (TrackType)GameBalance.Instance.maps[Random.Range(0,10)];
		}
		BattleManager.Instance.EvtSender.BroadCastRaceTrack(trackType);
		yield return 	new WaitForEndOfFrame();
		Hide();
		StartCoroutine(BattleManager.Instance.SyncTrack(trackType));
        GSManager.Instance.creditsHandler.ConsumeCredit();
	}
	
	public void OnSyncTimeReceived(double otherPlayerTime)
	{
		// The earlier stamp wins. For example, if ours is 100.5, a peer's 100.2 makes this client
		// follow, while 101.0 is ignored.
		if(otherPlayerTime>startTime){
			return;		
		}
		master = false;
        raceStarted = true;
		StartCoroutine(StartCounter());
	}
    bool enteringRace;
    bool abortingRace;
	public void OnAbortClicked(){
		
        enteringRace = false;
        // Extra clicks while a disconnect is already in progress do nothing.
        if (abortingRace)
        {
            return;
        }
        
        PhotonNetwork.Disconnect();
		abortingRace = true;
		StartCoroutine(WaitDisconnect());
		UnityEngine.Analytics.Analytics.CustomEvent("Online", new Dictionary<string, object>
		{
            { "abort_time", Time.time - waitTime }
        });
        raceStarted = false;
	}
		
	/// <summary>
	/// Hides and returns to the menu at once. It reconnects after 0.3 s and only then allows
	/// another abort.
	/// </summary>
	IEnumerator WaitDisconnect(){
		
		Hide();
		GUIManager.Instance.ShowMainMenuNoAnim();
		
		yield return new WaitForSeconds(0.3f);
		NetworkManager.Instance.Connect();	
		abortingRace = false;
	}
	
}
