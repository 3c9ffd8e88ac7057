/*
 * Tallies kills and rescues during a level, turns them into points in FinishLevel, and keeps the
 * best total in PlayerPrefs.
 */
using UnityEngine;

// Counts of one campaign level and their score; score adds up over the campaign.
public class CampaignScore
{
	public int tankAmount, turretAmount, rescueAmount, timeAmount;
	public int tankScore, turretScore, rescueScore, timeScore;
	public int score, highscore, lastHighscore;

	public int tankValue = 100;
	public int turretValue = 50;
	public int rescueValue = 200;
	// Seconds under this give 10 points each on a won level.
	public int timeLimit = 300;

	public CampaignScore()
	{
		// Both start at the saved record; FinishLevel later moves the old record into
		// lastHighscore before comparing.
		highscore = lastHighscore = PlayerPrefs.GetInt("CampaignHighscore", 0);
	}

	public void ResetLevel()
	{
		// The running score is left alone, so the total carries on from level to level.
		tankAmount = turretAmount = rescueAmount = timeAmount = 0;
		tankScore = turretScore = rescueScore = timeScore = 0;
	}

	public void OnRescueSoldier()
	{
		rescueAmount++;
	}

	public void OnNPCTurretDestroyed()
	{
		turretAmount++;
	}

	public void OnNPCTankDestroyed()
	{
		tankAmount++;
	}

	public void FinishLevel(bool won, float time)
	{
		timeAmount = (int)time;
		tankScore = tankAmount * tankValue;
		turretScore = turretAmount * turretValue;
		rescueScore = rescueAmount * rescueValue;
		// Won in 250 s: (300 - 250) * 10 = 500 points; at 300 s or more, or on a loss, 0.
		timeScore = won ? Mathf.Max(0, timeLimit - timeAmount) * 10 : 0;
		score += tankScore + turretScore + rescueScore + timeScore;

		// Kept before the update so the record as it stood before this level can still be shown.
		lastHighscore = highscore;
		if (score > highscore)
		{
			highscore = score;
			// Saved at once, so a new record outlasts quitting mid-campaign.
			PlayerPrefs.SetInt("CampaignHighscore", highscore);
			PlayerPrefs.Save();
		}
	}
}
