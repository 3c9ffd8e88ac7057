/*
 * Controls the Everyplay record and share UI. When enabled, it sets the record button sprite from
 * the controller's ShouldRec flag and shows the share container only when a video exists. If the
 * device can't record, it hides the record container. Each button handler calls the Everyplay API
 * or flips the recording flag, then logs a Unity Analytics custom event.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class EveryplayWidget : MonoBehaviour {
	public GameObject shareCtr;
	public GameObject recCtr;
	public UIButton recBt;
	public bool shareWidget;
	public bool recwidget;
	public TweenPosition tween;

	void OnEnable(){

		if(recBt){
			HandleRecButtonTexture();
		}

		HandleShare();

		if(recwidget){
			// Checked only for record widgets; a share-only widget keeps its record container as
			// it is.
			if(!Everyplay.IsSupported ()  || !Everyplay.IsRecordingSupported()){
				recCtr.SetActive(false);
				return;
			}
		}
	}

	void HandleShare(){
		if(shareWidget){
			shareCtr.SetActive(EveryplayController.Instance.HasVideo);
		}

		// The share check runs again inside this delegate, and the tween is reset to its from
		// position before it plays forward, and only when a video exists.
		MonoEx.WaitForSecondsAndDo(this, 1f, delegate {
			if(shareWidget){
				shareCtr.SetActive(EveryplayController.Instance.HasVideo);
			}

			if(tween){
				tween.gameObject.transform.localPosition = tween.from;
				if(EveryplayController.Instance.HasVideo)
					tween.PlayForward();
			}
		});
	}

	public void OnRecBtClicked(){
		// The flag is flipped before the sprite and analytics read it, so both show the new state.
		EveryplayController.Instance.ShouldRec = !EveryplayController.Instance.ShouldRec;
		HandleRecButtonTexture();
	
		Analytics.CustomEvent("Everyplay", new Dictionary<string, object>{
			{"Rec", EveryplayController.Instance.ShouldRec ? "Start" : "Stop"},
		});
	}

	public void OnShareClicked(){
		Everyplay.ShowSharingModal();
		Analytics.CustomEvent("Everyplay", new Dictionary<string, object>{
			{ "result", "Share Video" },
			{ "gamemode", GameController.Instance.gameMode.ToString()},
			{ "gametype", BattleManager.Instance.battleMode.ToString()}
		});
	}

	public void OnEveryPlayClicked(){
		Everyplay.Show();
		Analytics.CustomEvent("Everyplay", new Dictionary<string, object>{
			{ "result", "Show Social" },
		});
	}

	public void OnCloseClicked(){
		tween.PlayReverse();
		Analytics.CustomEvent("Everyplay", new Dictionary<string, object>{
			{ "result", "Discard Video" },
		});
	}

	/// <summary>
	/// Requires a child named "Texture" with a UISprite under the record button; a true ShouldRec
	/// shows the stop sprite.
	/// </summary>
	void HandleRecButtonTexture(){
		UISprite butSprite =  recBt.transform.FindChild("Texture").GetComponent<UISprite>();
		if(EveryplayController.Instance.ShouldRec){
			butSprite.spriteName = "everyStop";
		}else{
			butSprite.spriteName = "everyRec";
		}
	}
}
