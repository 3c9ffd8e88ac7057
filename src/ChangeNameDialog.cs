/*
 * Lets the player change their display name. Show fills the field with the current user name. OK
 * checks the text locally and sends it to GameSparks as a ChangeUserDetailsRequest. On success the
 * response handler refreshes the user data and the leaderboard name, and reports true to the
 * stored callback. A rejected or taken name hides the dialog behind an error box, and closing that
 * box shows the dialog again.
 */
using UnityEngine;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;

public class ChangeNameDialog :  BaseCanvas {
	
	public UIInput nameInput;	
	System.Action<bool> _callback;
	
	public override void Show ()
	{			
		base.Show ();	
		nameInput.value = UserManager.instance.userName;
	}
	
	
	public void SetCallback(System.Action<bool> callback){
		_callback = callback;
	}
	
	public void OnOkClicked(){		
		
		string name = nameInput.value;
		// Names that fail isName never reach the server. The dialog hides so the error box is on
		// top, and OnClosedError reopens it.
		if(com.kumakore.KumakoreUtil.isName(name)){
			GUIManager.Instance.Loading.ShowLoading(Localization.Get("loading"),true);
			GameSparks.Api.Requests.ChangeUserDetailsRequest request = new GameSparks.Api.Requests.ChangeUserDetailsRequest();
        	request.SetDisplayName(name);
        	request.Send( OnUpdateProfile );
		}
		else{
			Hide();
			GUIManager.Instance.ShowError(Localization.Get("Invalid_Name"),false,OnClosedError);	
		}
		
	}
	
	public void OnNoClicked(){
		Hide();
		if(_callback!=null){
			_callback(false);
		}
	}
	
	void OnUpdateProfile(GameSparks.Api.Responses.ChangeUserDetailsResponse action)
    {		
		GUIManager.Instance.Loading.HideLoading(Localization.Get("loading"));
		GSManager.Instance.CheckErrors(action);
        if (!action.HasErrors)
        {			
			UserManager.instance.UpdateInformation();
			Hide();
			if(_callback!=null){
				_callback(true);
			}
			GUIManager.Instance.Leaderboard.ChangePlayerName();
		}
        else
        {	
			// Only a TAKEN username error gets its own message here. Any other error gets no extra
			// handling in this method, and the dialog stays open.
			if(action.Errors.GetString("USERNAME")=="TAKEN"){
				Hide();
				GUIManager.Instance.ShowError(Localization.Get("usernamePicked"),false,OnClosedError);
			}
		}
    }


    public void OnClosedError(bool result)
    {
        Show();    
    }

    private void Update()
    {
        if (panel.enabled && Input.GetKeyDown(KeyCode.Escape))
        {
            OnNoClicked();
        }
    }

}
