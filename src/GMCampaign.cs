/*
 * Update polls the registered NPC bases each frame and ends the level as a win once every one is
 * gone or dead; TankDied counts NPC kills and ends it as a loss when the player's tank is dead.
 * FinishGame scores the level, blows up the NPC tanks still alive, unpauses the tanks and shows
 * the after-match screen. ResetGame clears the bases and counts and reopens the level.
 */
using System.Collections.Generic;
using UnityEngine;

// Campaign of ten levels: a level is won when all its NPC bases fall and lost when the player's
// tank is out of lives.
public class GMCampaign : GMBase
{
	public static GMCampaign Instance;

	public int currentLevel;
	public bool PlayerWon;
	public CampaignScore scoreCamp;

	List<NPCStructure> npcBases = new List<NPCStructure>();
	float startTime;

	public GMCampaign() {}

	void Awake()
	{
		Instance = this;
		scoreCamp = new CampaignScore();
		// Finished until ResetGame, so Update checks no bases and TankDied counts nothing before a
		// level starts.
		finished = true;
	}

	public void StartNewCampaign(bool played)
	{
		if (!played)
			currentLevel = 0;
		PlayerWon = false;
		// A new CampaignScore drops the running total; played keeps currentLevel so the campaign
		// resumes where it was.
		scoreCamp = new CampaignScore();
	}

	public void ResetGame()
	{
		npcBases.Clear();
		scoreCamp.ResetLevel();
		finished = false;
	}

	public void AddNPCBase(NPCStructure npcBase)
	{
		npcBases.Add(npcBase);
	}

	public override void StartGame()
	{
		base.StartGame();
		startTime = Time.time;
	}

	void Update()
	{
		// Count > 0 is needed because TrueForAll is true on an empty list, which would win a level
		// with no bases.
		if (!finished && npcBases.Count > 0 && npcBases.TrueForAll(b => b == null || b.Dead))
		{
			PlayerWon = true;
			FinishGame();
		}
	}

	public override void TankDied(TankControl tank)
	{
		if (finished)
			return;

		// NPC deaths only score; this mode keeps no podium, unlike GMBase.
		if (tank.NPC)
		{
			scoreCamp.OnNPCTankDestroyed();
		}
		else if (tank.Dead)
		{
			PlayerWon = false;
			FinishGame();
		}
	}

	public override void FinishGame()
	{
		finished = true;
		// The time is seconds since StartGame, so a level's time bonus counts from the start of
		// play.
		scoreCamp.FinishLevel(PlayerWon, Time.time - startTime);

		foreach (TankAI npc in FindObjectsOfType<TankAI>())
		{
			if (!npc.Dead)
				npc.AutoDestruct();
		}
		GameController.Instance.PauseAllCars(false);

		if (GameController.onWaitClickFinished != null)
			GameController.onWaitClickFinished();

		if (PlayerWon)
			GUIManager.Instance.Campaign.WinSnd();
		else
			GUIManager.Instance.Campaign.LoseSnd();
		GUIManager.Instance.Campaign.ShowAfterMatch();
	}
}
