/*
 * On back, hides the help panel, reports true to a one-shot callback, then clears the callback.
 */
using UnityEngine;

public class HelpScreen :  BaseCanvas{
	System.Action<bool> _callback;	
	public void SetCallback(System.Action<bool> callback){
		_callback = callback;
	}
	public void OnBackClicked(){
		
		Hide();		
		if(_callback!=null){
			_callback(true);
		}
		_callback =null;
	}
}
