using System.Collections.Generic;
using UnityEngine;

// Base of the game modes: a tank out of lives is pushed on the podium, and when one tank is left
// the match ends, so the last pushed (the winner) is shown on top.
public class GMBase : MonoBehaviour
{
	public List<Player> playerList = new List<Player>();
	public Stack<Player> podium = new Stack<Player>();
	public bool finished;
	public GameMode mode;

	public GMBase() {}

	public virtual void StartGame()
	{
		playerList = BattleManager.Instance.playerList;
		podium = new Stack<Player>();
		finished = false;
		// Tanks wait paused from their setup until the match starts.
		GameController.Instance.PauseAllCars(true);
	}

	public virtual void TankDied(TankControl tank)
	{
		Player player = BattleManager.Instance.GetPlayer(tank);
		if (finished || player == null || !tank.Dead || podium.Contains(player))
			return;

		podium.Push(player);
		if (playerList.Count - podium.Count <= 1)
			FinishGame();
	}

	public virtual void FinishGame()
	{
		if (finished)
			return;
		finished = true;

		// Players still playing go on top, the best (extra score, then kills) last.
		List<Player> rest = playerList.FindAll(p => !podium.Contains(p));
		rest.Sort((a, b) =>
		{
			int res = GetExtraScore(a.tank).CompareTo(GetExtraScore(b.tank));
			return res != 0 ? res : a.kills.CompareTo(b.kills);
		});
		foreach (Player p in rest)
			podium.Push(p);

		GameController.Instance.PauseAllCars(false);
		BattleManager.Instance.State = RaceState.Finished;
		if (GameController.onWaitClickFinished != null)
			GameController.onWaitClickFinished();
		// The podium waits for the last flights to the panel (a base taken flies there in 0.7 s).
		GameController.Instance.WaitForSecondsAndDo(1, () => GUIManager.Instance.EndGame.ShowPodium());
	}

	public virtual int GetExtraScore(TankControl tank)
	{
		return -1;
	}
}
