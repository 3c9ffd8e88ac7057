/*
 * Drives the daily bonus panel, counting down to the next bonus and then letting the player claim
 * it. SetNextBonus starts a coroutine that takes one second off bonusTime each tick and refreshes
 * the label. When bonusTime reaches zero, the coroutine hides the label and shows the claim
 * button. Claiming stops the countdown, shows a loading screen and requests account details from
 * GameSparks. OnAccountDetailsResponse then passes the script data and virtual goods to GSManager,
 * which decides whether the bonus is granted.
 */
using UnityEngine;
using System.Collections;
using GameSparks.Core;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System;

public class BonusWidget : MonoBehaviour {
	/// <summary>
	/// Set in Start, not Awake, so it stays unassigned until this widget's first Start has run.
	/// </summary>
	public static BonusWidget instance;

	public UILabel bonusInfo;
	TimeSpan bonusTime;
	public GameObject claimButton;
	IEnumerator coroutine;

	void Start(){
		instance = this;
		ToggleClaimButton(false);
	}

	public void SetNextBonus(TimeSpan time){
		bonusTime = time;
		// For a span of 1h 5m 3s this gives "01:05:03".
		string formattedTimeSpann = string.Format("{0:D2}:{1:D2}:{2:D2}", bonusTime.Hours, bonusTime.Minutes, bonusTime.Seconds);
		bonusInfo.text = Localization.Get("bonus_info") + " " + formattedTimeSpann;
		bonusInfo.gameObject.SetActive(true);
		ToggleClaimButton(false);

		// Stops any countdown already running; without this, two coroutines would each take a
		// second off bonusTime per tick.
		if(coroutine != null)
			StopCoroutine(coroutine);

		coroutine = UpdateNextBonus();
		StartCoroutine(coroutine);
	}

	IEnumerator UpdateNextBonus(){

		// Stops once the component is disabled; the check runs only after each one-second wait.
		while(enabled){
			yield return new WaitForSeconds(1f);
			bonusTime = bonusTime.Subtract(new TimeSpan(0,0,1));
			// Ticks <= 0 also covers a span that was zero or negative when passed in, which shows
			// the claim button after the first second.
			if(bonusTime.Ticks <= 0){
				ToggleClaimButton(true);
				bonusInfo.gameObject.SetActive(false);
				break;
			}
			string formattedTimeSpan = string.Format("{0:D2}:{1:D2}:{2:D2}", bonusTime.Hours, bonusTime.Minutes, bonusTime.Seconds);
			bonusInfo.text = Localization.Get("bonus_info") + " " + formattedTimeSpan;
		}
	}

	void ToggleClaimButton(bool toggle){
		claimButton.SetActive(toggle);
	}

	public void OnClaimBonus(){
		ToggleClaimButton(false);

		// Keeps the countdown from reopening the claim button while the request is in flight.
		if(coroutine != null)
			StopCoroutine(coroutine);

		GUIManager.Instance.Loading.ShowLoading(Localization.Get("load_checkingConnection"), true);
		new GameSparks.Api.Requests.AccountDetailsRequest().Send((response) => {
			OnAccountDetailsResponse(response);
		});
	}

	/// <summary>
	/// Runs as the callback of the request sent in OnClaimBonus; the loading text key must match
	/// the one shown there for HideLoading to pair with it.
	/// </summary>
	public void OnAccountDetailsResponse (GameSparks.Api.Responses.AccountDetailsResponse response) {
		GUIManager.Instance.Loading.HideLoading(Localization.Get("load_checkingConnection"));
		if(!response.HasErrors){
			GSManager.Instance.ReadAppData(response.ScriptData);
			GSManager.Instance.creditsHandler.ReadBonusData(response.ScriptData);
			GSManager.Instance.creditsHandler.ReadCredits(response.VirtualGoods);

			// The main menu is hidden only when CheckBonus returns true.
			if(GSManager.Instance.creditsHandler.CheckBonus()){
				GUIManager.Instance.MainMenu.Hide();
			}
		}else{
			GSManager.Instance.CheckErrors(response);
		}
	}
}
