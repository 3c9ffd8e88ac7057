/*
 * Init resets every panel and shows those that belong to a player. Later calls pick the panel at
 * the color's index and forward to it, skipping colors that have no panel.
 */
using System.Collections.Generic;
using UnityEngine;

// The four players' panels, indexed by TankColor; NPC tanks have none.
public class PlayerPanelController : MonoBehaviour
{
	public static PlayerPanelController Instance;

	public PlayerStatus[] players;
	public UILabel timerLB;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// A color past the end of the array gives null, and a null or destroyed panel tests false, so
	/// the forwarding methods do nothing for it.
	/// </summary>
	PlayerStatus Get(TankColor color)
	{
		return (int)color < players.Length ? players[(int)color] : null;
	}

	public void Init(List<Player> playerList)
	{
		for (int i = 0; i < players.Length; i++)
		{
			players[i].Init();
			// Some player holds this color index, so the panel is shown. In a campaign, a color
			// with no player gets an NPC panel; in other modes it stays as Init left it.
			if (playerList.Exists(p => (int)p.color == i))
				players[i].Toggle(true);
			else if (BattleManager.Instance.battleMode == RaceMode.Campaign)
				players[i].ToggleNPCMode();
		}
		timerLB.gameObject.SetActive(GameController.Instance.gameMode == GameMode.Domination);
	}

	public void UptateName(string name, TankColor color)
	{
		if (Get(color)) Get(color).UptateName(name);
	}

	public void UptateRank(int rank, TankColor color)
	{
		if (Get(color)) Get(color).UptateRank(rank);
	}

	public void UptateLife(int life, TankColor color)
	{
		if (Get(color)) Get(color).UptateLife(life);
	}

	public void UptateEnergy(int energy, TankColor color)
	{
		if (Get(color)) Get(color).UptateEnergy(energy);
	}

	public void UptateShield(float energy, TankColor color)
	{
		if (Get(color)) Get(color).UptateShield(energy);
	}

	public void UptatePowerup(PWType type, TankColor color)
	{
		if (Get(color)) Get(color).UptatePowerup(type);
	}

	public void UptateTooltip(bool hasBoost, TankColor color)
	{
		if (Get(color)) Get(color).UptateTooltip(hasBoost);
	}

	public void UptateFlags(int amount, TankColor color)
	{
		if (Get(color)) Get(color).UpdateFlags(amount);
	}

	public void UptateTimer(float time)
	{
		// CeilToInt rounds part seconds up and Max clamps negatives: 61.2 gives 62, shown as 1:02,
		// and -0.5 gives 0:00.
		int seconds = Mathf.Max(0, Mathf.CeilToInt(time));
		timerLB.text = (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}

	public void OnDied(TankColor color)
	{
		if (Get(color)) Get(color).OnDied();
	}

	public void AddBase(HQStructure structure, TankColor color)
	{
		if (Get(color)) Get(color).AddBase(structure);
	}

	public int GetBases(TankColor color)
	{
		return Get(color) ? Get(color).GetBase() : 0;
	}

	public Transform GetHudPos(TankColor color)
	{
		// Falls back to this controller's own transform, so callers always get a position.
		return Get(color) ? Get(color).transform : transform;
	}
}
