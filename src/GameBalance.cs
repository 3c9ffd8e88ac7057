using UnityEngine;

public class GameBalance : MonoBehaviour
{
	public static GameBalance Instance;

	public int startLife = 3;
	public float invencibleTime = 2f;
	public int shieldEnergy = 3;

	public float dominationDistance = 1.5f;
	// 100 points of domination at 25 a second: a lone tank takes a base in four seconds.
	public float dominationMultiplier = 25f;

	public float NPCRadarDistance = 6f;
	public float NPCAlertRadarDistance = 12f;
	public float NPC_UpdateInterval = 0.5f;
	// Every layer but the bullets' (8), so an NPC's shot cast is not stopped by a bullet in flight.
	public LayerMask NPCShotLayer = ~(1 << 8);

	public TrackType forceOnlineMap = TrackType.NONE;
	public TrackType[] maps = {
		TrackType.Map_FirstFury, TrackType.Map_Boom,
		TrackType.Map_SnowOfGlory, TrackType.Map_ToxicRain,
		TrackType.Map_FireAtWill, TrackType.Map_Maze,
		TrackType.Map_GoodDayWin, TrackType.Map_EnemyIsFree,
		TrackType.Map_OperationDustEyes, TrackType.Map_MustFall
	};

	// Indexed by TankType: Hyper, Overload, Thunder, DoubleTrouble, Boss.
	public int[] maxEnergy = { 4, 6, 8, 5, 20 };
	public float[] speed = { 3f, 2.5f, 2f, 2.5f, 1.5f };
	public float[] fireRate = { 0.35f, 0.5f, 0.8f, 0.6f, 1f };

	void Awake()
	{
		Instance = this;
	}

	public int GetMaxEnergy(TankType type)
	{
		// One shot one kill: every tank, reborn too, has the mode's energy.
		if (GameController.Instance.gameMode == GameMode.OneShotOneKill)
			return ((GMOneShot)GameController.Instance.gameModes[(int)GameMode.OneShotOneKill]).startEnergy;
		return maxEnergy[(int)type];
	}

	public void SetupTank(TankControl tank)
	{
		tank.physics.speed = speed[(int)tank.type];
		tank.Energy = GetMaxEnergy(tank.type);
	}

	public void SetupTurret(Turret turret, TankType type)
	{
		turret.rate = fireRate[(int)type];
	}
}
