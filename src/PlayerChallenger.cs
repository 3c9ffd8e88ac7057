/*
 * Fills one challenger card with a player's name, rank, score, match points and elapsed time. It
 * also toggles the winner label and its rotation tween.
 */
using UnityEngine;
using System;

public class PlayerChallenger : MonoBehaviour {
	public UILabel playerName, rank, scoreLB, matchLB, winnerLB, timeLB;
	public UITexture avatar;
	public UISprite boss;
	public TweenRotation rotTween;
	public GameObject timeCtr;

	public void UptateName (string name){
		// Names longer than 14 characters are cut to their first 14.
		if(name.Length > 14){
			playerName.text = name.Substring(0, 14);
		}else{
			playerName.text = name;
		}
	}

	public void UptateRank(int p_rank){
		rank.text = "Rank: " + p_rank.ToString();
	}

	public void UptateScore(int p_score){
		scoreLB.text = Localization.Get("pts") + " " + p_score.ToString();
	}

	public void UptateRank(string text){
		rank.text = "Rank: " + text;
	}

	public void UptateScore(string text){
		scoreLB.text = Localization.Get("pts") + " " + text;
	}

	public void UptateMatchScore(int p_matchScore){
		matchLB.text = "+" + p_matchScore.ToString();
	}

	/// <summary>
	/// The boss sprite is always hidden; the avatar shows only when there is an opponent.
	/// </summary>
	public void UpdatePhoto(bool hasOpponent){
		boss.enabled = false;
		avatar.enabled = hasOpponent;
	}

	public void UptateTime(float time){
		TimeSpan t = TimeSpan.FromSeconds( time );
		// Shows minutes, seconds and milliseconds; 83.5 seconds gives "01:23:500", because D2 pads
		// but never truncates.
		string answer = string.Format("{0:d2}:{1:d2}:{2:d2}",
		                              t.Minutes, 
		                              t.Seconds, 
		                              t.Milliseconds);

		timeLB.text = Localization.Get("Time") + " " + answer;
	}

	public void ToggleTimeCtr(bool toggle){
		timeCtr.SetActive(toggle);
	}

	void CheckImage(){
	}

	public void ToggleWinner(bool winner){
		winnerLB.enabled = winner;

		if(winner){
			rotTween.PlayForward();
		}else{
			Reset();
		}
	}

	/// <summary>
	/// Besides resetting the tween, this zeroes the rotation and disables the tween, so the object
	/// stays still at its start angle.
	/// </summary>
	public void Reset(){
		rotTween.ResetToBeginning();
		rotTween.gameObject.transform.localEulerAngles = Vector3.zero;
		rotTween.enabled = false;
	}
}
