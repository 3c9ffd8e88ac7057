/*
 * A main menu variant that adds controller focus, a coin-win animation and the buttons that start
 * online, local and campaign races. Show starts a layout-and-focus coroutine. A second later it
 * plays any coin feedback that ShowCoinsAnim queued. The persisted NewPlayer flag makes the first
 * online race open the change-name dialog before matchmaking. Each race button sets
 * BattleManager's mode, hides this menu and shows the next screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OuyaMainMenuScreen : MainMenuScreen{

	/// <summary>
	/// 0 until the name dialog has been offered once, then 1. It is stored in PlayerPrefs so the
	/// prompt does not return in later sessions.
	/// </summary>
	int showChangeName=0;
    public GameObject selectedBt;
    public UITable grid;
    public Animator coinFeed;
    public GameObject[] coins;
    /// <summary>
    /// Both arrays are indexed by won pack id: duration holds seconds of count-up and animation,
    /// and delays holds seconds before the animation starts.
    /// </summary>
    public float[] duration;
    public float[] delays;
    public ScoreIncreaser creditsIncreaser;
	
	public override void Awake ()
	{
		base.Awake ();
		showChangeName = PlayerPrefs.GetInt("NewPlayer",0);
	}

	public override void Show ()
	{
		base.Show ();	
		StartCoroutine(Select());
        MonoEx.WaitForSecondsAndDo(this, 1, () =>
        {
            HandleCoinFeedback(); 
        });
	}

    /// <summary>
    /// -1 means nothing to show. Otherwise the label shows the old balance, and the increaser is
    /// primed to count up to the new balance over that pack's duration.
    /// </summary>
    public void ShowCoinsAnim(int p_wonPackId, int oldCredits, int credits)
    {
        wonPackId = p_wonPackId;
        if (wonPackId != -1)
        {
            creditsInfo.text = oldCredits.ToString();
            creditsIncreaser.duration = duration[wonPackId];
            creditsIncreaser.SetupFX(credits, oldCredits);
            
        }
 
    }

    void HandleCoinFeedback()
    {
        if (wonPackId != -1)
        {
            coins[wonPackId].SetActive(true);
            coins[wonPackId].GetComponent<ParticleSystem>().enableEmission =true;
            creditsIncreaser.StartFX(true);
            // Captures the id now, so a later change to wonPackId does not change which duration
            // the inner callback uses.
            int packId = wonPackId;
            MonoEx.WaitForSecondsAndDo(this, delays[wonPackId], () =>
            {
                coinFeed.Play("coin win");
                MonoEx.WaitForSecondsAndDo(this, duration[packId], () =>
                {
                    coinFeed.SetTrigger("stop");
                    wonPackId = -1;
                });
                
            });
        }
    }

	public override void Hide ()
	{
		base.Hide ();	
		UICamera.selectedObject = null;
	}
	
	/// <summary>
	/// Repositions the table, waits 0.1 s and repositions again. Touch handhelds stop there. Ouya
	/// and non-handheld devices switch NGUI to the controller scheme and focus selectedBt.
	/// </summary>
	IEnumerator Select(){		
		
		grid.Reposition();		
		yield return new WaitForSeconds(0.1f);	
		grid.Reposition();
		
		if(SystemInfo.deviceType == DeviceType.Handheld && !ApplicationManager.Instance.isOuya){
			yield break;
		}

		UICamera.currentScheme =  UICamera.ControlScheme.Controller;		
		UICamera.selectedObject = selectedBt;
	}
	
	/// <summary>
	/// With no credits, shows an error. If Photon is ready, a first-time player gets the name
	/// dialog and everyone else goes to quick match. If Photon is not ready and there is no
	/// internet, shows an error. Otherwise starts quick match anyway.
	/// </summary>
	public void OnOnlineRaceClicked(){
        if (!GSManager.Instance.creditsHandler.HasCredits())
        {
            GUIManager.Instance.ShowError(Localization.Get("online_nocredits"));
        }
        else
        {

		    BattleManager.Instance.battleMode = RaceMode.Online;
		    noAnimation = true;      		 
		    if (PhotonNetwork.connectedAndReady){
			    if(showChangeName == 0){
				    ChangeNameDialog dialog = GUIManager.Instance.canvasDict["ChangeNameDialog"] as ChangeNameDialog;
				    dialog.SetCallback(OnChangeNameResult);
                    dialog.animSide = AnimSide.RightInLeftOut;
				    dialog.Show();
				    Hide();
				    showChangeName =1;
				    PlayerPrefs.SetInt("NewPlayer",showChangeName);
			    }
			    else{
				    OnQuickMatchClicked();
				    Hide();
			    }
		    }			
		    else if( Application.internetReachability == NetworkReachability.NotReachable){
			    GUIManager.Instance.ShowError( Localization.Get("internetError"));
		    }
		    else{
			    OnQuickMatchClicked();
			    Hide();
		    }
        }
	}
	
	/// <summary>
	/// Starts quick match whatever the dialog result. It then detaches the callback so later uses
	/// of the shared dialog do not start matchmaking.
	/// </summary>
	public void OnChangeNameResult(bool restult){
		OnQuickMatchClicked();
		ChangeNameDialog dialog = GUIManager.Instance.canvasDict["ChangeNameDialog"] as ChangeNameDialog;
		dialog.SetCallback(null);
	}
	
	public void OnClosedNameError(bool result){
		if(result){
			OnQuickMatchClicked();		
		}	
	}
	
	public void OnLocalRaceClicked(){
        noAnimation = true; 
		UnityEngine.Analytics.Analytics.CustomEvent("UI", new Dictionary<string, object>
		{
		    { "clicked", "Local" }
		});	
		
		BattleManager.Instance.battleMode = RaceMode.Local;	
		GUIManager.Instance.PlayerSelection.Show();
		Hide();		
	}
	
	public void OnCampaignClicked(){	
		noAnimation = true; 
		BattleManager.Instance.battleMode = RaceMode.Campaign;	
		PlayerInputSetup input = GameController.Instance.inputList[0];
		Player singlePlayer = new Player(input,1, "Player 1");
		List<Player> playerList = new List<Player>();
		playerList.Add(singlePlayer);
		// Integer Random.Range excludes its upper bound, so the colour is one of TankColor values
		// 0 to 3.
		singlePlayer.color = (TankColor)Random.Range(0,4);
		
		BattleManager.Instance.SetPlayerList(playerList);
		
		
		GUIManager.Instance.Campaign.fadeAlpha = true;
		GUIManager.Instance.Campaign.Show();
		Hide();	

        GUIManager.Instance.HUD.background.SetActive(true);
	}
	
	public void OnLeaderboardsClicked(){
			
		UnityEngine.Analytics.Analytics.CustomEvent("UI", new Dictionary<string, object>
		{
            { "clicked", "Leaderboards" }
		});	
		
		animSide =  AnimSide.RightInOut;
		Hide();
		GUIManager.Instance.Leaderboard.Show();
	}
	
}
