using System;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{
	public static GameController Instance;

	public static Action<TankControl> OnTankDied;
	public static Action onMatchStarted;
	public static Action onWaitClickFinished;

	public GameObject tankPrefab;
	// Indexed by GameMode.
	public GMBase[] gameModes;
	public GameMode gameMode;

	public List<PlayerInputSetup> inputList;
	public List<TankControl> tankList = new List<TankControl>();
	public Dictionary<int, TankControl> tankDict = new Dictionary<int, TankControl>();

	void Awake()
	{
		Instance = this;
		OnTankDied = null;
		onMatchStarted = null;
		onWaitClickFinished = null;

		inputList = new List<PlayerInputSetup>();
		// Input 0 listens to every device: it claims slots in player selection and drives the
		// single player of the campaign and of online races.
		inputList.Add(new PlayerInputSetup(true));
		inputList[0].Type = PlayerInputSetup.InputType.KeyboardMouse;
		// Input 1 is the second player's scheme on the same keyboard (F to join).
		inputList.Add(new PlayerInputSetup(PlayerInputSetup.InputType.KeyboardMouse));

		for (int i = 0; i < gameModes.Length; i++)
			gameModes[i].mode = (GameMode)i;
	}

	public GMBase GetGameMode()
	{
		return gameModes[(int)gameMode];
	}

	public void CreateTrack(int track, int laps = 5)
	{
		ClearLevel();
		// Maps come in blocks of 1000, one block per game mode.
		gameMode = (GameMode)(track / 1000);
		Instantiate(AssetsManager.GetPrefabs(((TrackType)track).ToString()));
		LevelController.Instance.track = (TrackType)track;
	}

	public void ClearLevel()
	{
		GetGameMode().finished = true;
		foreach (TankControl tank in tankList)
		{
			if (tank)
				Destroy(tank.gameObject);
		}
		tankList = new List<TankControl>();
		tankDict = new Dictionary<int, TankControl>();

		if (LevelController.Instance)
			Destroy(LevelController.Instance.gameObject);
		// The level's walls and targets (a hostage left alive) go with it.
		PathController.Instance.ClearWalls();
		AIController.Instance.targetList.Clear();
	}

	public void PauseAllCars(bool enable)
	{
		foreach (TankControl tank in tankList)
		{
			if (tank && !tank.Dead)
				tank.Pause(enable);
		}

		if (!ApplicationManager.Instance.isMobile)
			return;
		if (enable)
			MobileInput.Instance.RestoreLastTouchBt();
		else
			MobileInput.Instance.DisableAllTouchBts();
	}

	public void TankDied(TankControl tank)
	{
		if (tank.Dead)
			PlayerPanelController.Instance.OnDied(tank.tankAnim.color);

		if (OnTankDied != null)
			OnTankDied(tank);

		// The mode decides whether the match ends.
		GetGameMode().TankDied(tank);
	}

	public void TankRespawn(TankControl tank)
	{
		PlayerPanelController.Instance.UptateLife(tank.lifes, tank.tankAnim.color);
	}

	public void TankChangedType(TankControl tank)
	{
		PlayerPanelController.Instance.UptateEnergy(tank.Energy, tank.tankAnim.color);
	}
}
