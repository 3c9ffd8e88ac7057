/*
 * The local-race lobby. Players join either through their controller or keyboard, polled in
 * Update, or by clicking a widget with the mouse. Each join marks a widget ready, builds a Player
 * with a new input setup from the active device, and appends it to playerList. The Next button
 * appears after the first join, and OnNextClicked hands the list to BattleManager before showing
 * track selection. Show resets the widgets, list and flags, and Hide disables the component so
 * Update stops polling.
 */
using UnityEngine;
using System.Collections.Generic;
using com.ootii.Messages;
using InControl;

public class PlayerSelectionScreen: BaseCanvas{

	public PlayerSelectWidget[] players;
	public GameObject nextButton;
	int playerCount =0;
    public UIWidget ctr;
	
	List<Player> playerList;
	bool altKeyUsed =false;
	
	PlayerInputSetup globalInput;
	
	public override void Start ()
	{
        base.Start();
        // The panel starts pushed back to z 1500, and FixPanel brings it to 700 0.2 s after Show.
        TransformSetter.SetLocalPositionZ(panel.transform, 1500);
	}
	
	public override void Show ()
	{
		base.Show ();	
		foreach(var player in players){
			player.Restart();
		}
		
		
		globalInput = GameController.Instance.inputList[0];
		
		altKeyUsed =false;
		playerList = new List<Player>();
		enabled = true;		
		playerCount=0;
		nextButton.SetActive(false);

        MonoEx.WaitForSecondsAndDo(this, 0.1f, FixAnchors);
        MonoEx.WaitForSecondsAndDo(this, 0.2f, FixPanel);
	}

    /// <summary>
    /// Sets the first and fourth widgets to a quarter of the container width. For example, a
    /// container 1280 wide gives 320.
    /// </summary>
    void FixAnchors()
    {
        int width = (int)ctr.localSize.x;
        players[0].GetComponent<UISprite>().rightAnchor.absolute = width / 4;
        players[3].GetComponent<UISprite>().width = width / 4;
    }

    void FixPanel()
    {
        TransformSetter.SetLocalPositionZ(panel.transform, 700);
        GUIManager.Instance.HUD.background.SetActive(false);        
    }
	
	public override void Hide ()
	{
		base.Hide ();
		enabled = false;
	}
	
	public void Update()
	{		
		// At most one player joins per frame. The join takes the first widget that is not yet
		// ready, and the loop breaks right after it.
		int id =-1;
		bool alternativeKeyboard = AlternativeKeyboard();
		foreach(var player in players)
		{
			id++;
			if(player.ready){
				continue;
			}
			// A join needs either a Select press from a device that no listed player already uses,
			// or the second keyboard's Select, which counts only once per Show.
			if ((globalInput.playerInput.SelectPlayer.WasPressed && IsInputDeviceFree(globalInput.playerInput.Device))
				|| (alternativeKeyboard && !altKeyUsed ))
			{
				player.Ready();
                player.mouse = false;
				PlayerInputSetup input =  new PlayerInputSetup(TagLayerEnum.CheckInputType(globalInput.playerInput.LastInputType,alternativeKeyboard),InputManager.ActiveDevice);
				Player p = new Player(input,player.id, player.name);
				playerList.Add(p);
				if(alternativeKeyboard){
					altKeyUsed = true;
				}
				
				p.color = player.color;
				playerCount++;
				nextButton.SetActive(playerCount>=1);				
				break;		
			}			
		}
		if(panel.enabled && Input.GetKeyDown(KeyCode.Escape)){
			OnBackClicked();	
		}
	}		
	
	
	public void OnPlayerReady(GameObject go){
		PlayerSelectWidget widget = go.GetComponent<PlayerSelectWidget>();
		// A click is refused if the clicked widget is already ready or if any widget has already
		// joined by mouse, so there is at most one mouse player.
		if(widget.ready){
			return;
		}
		
		//check if a keyboard player is connected using mouse
		foreach(var player in players)
		{
			if(player.mouse){
				return;		
			}			
		}
		PlayerInputSetup input =  new PlayerInputSetup(TagLayerEnum.CheckInputType(globalInput.playerInput.LastInputType,false),InputManager.ActiveDevice);
		Player p = new Player(input,widget.id, "Player "+playerCount);
		playerList.Add(p);
		p.color = widget.color;
		widget.Ready();		
        widget.mouse = true;
		playerCount++;
		nextButton.SetActive(playerCount>=1);		
	}
	
	public void OnBackClicked(){
		Hide();
		GUIManager.Instance.ShowMainMenuNoAnim();



        GUIManager.Instance.HUD.background.SetActive(true);

	}
	
	public void OnNextClicked(){
		BattleManager.Instance.SetPlayerList(playerList);
		GUIManager.Instance.TrackSelection.Show();
		Hide();		

        GUIManager.Instance.HUD.background.SetActive(true);
	}
	
	 bool IsInputDeviceFree(InputDevice inputDevice){
           
                 Player player = playerList.Find(obj => (obj.Input.playerInput.Device.Equals(inputDevice)));
                 return player==null;
        }
		
	/// <summary>
	/// The second input setup's Select counts only while its slot is unused and the device is not
	/// an Ouya.
	/// </summary>
	bool AlternativeKeyboard(){        
		if(altKeyUsed){
			return false;
		}
		
		//Helping Keyboard
        if(ApplicationManager.Instance.isOuya){
			return false;
		} 
        return GameController.Instance.inputList[1].playerInput.SelectPlayer.WasPressed;
	}

}
