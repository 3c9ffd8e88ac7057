using UnityEngine;

// Flies along the right of the spawn point it was fired from. Online, a tank's own client hurts it
// and the shooter's client hurts structures and items (their deaths are sent on). Pooled under its
// name, which GameObjectPool gives it from the turret's prefabName.
public class Bullet : MonoBehaviour
{
	public float speed = 10f;
	public int power = 1;
	public float lifeTime = 3f;
	public GameObject fxParticle;

	TankControl _owner;
	Vector3 _dir;
	float _timer;
	bool _flying;

	public void Fire(TankControl owner)
	{
		_owner = owner;
		_dir = transform.right;
		_timer = 0;
		_flying = true;
	}

	void Update()
	{
		if (!_flying)
			return;

		transform.position += _dir * speed * Time.deltaTime;
		_timer += Time.deltaTime;
		if (_timer > lifeTime)
			BackToPool();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (!_flying)
			return;

		bool local = BattleManager.Instance.battleMode != RaceMode.Online;
		bool mine = local || _owner == null || _owner.photonView.isMine;
		TankControl tank = other.GetComponentInParent<TankControl>();
		Structure structure = other.GetComponent<Structure>();
		BaseSpawnable item = other.GetComponent<BaseSpawnable>();

		if (tank)
		{
			if (tank == _owner)
				return;
			if (local || tank.photonView.isMine)
				tank.TakeHit(power, _owner);
		}
		else if (structure)
		{
			// A defense turret's own shots start inside it.
			TurretDefense defense = structure as TurretDefense;
			if (defense && defense.turret.Tank == _owner)
				return;
			if (mine)
				structure.TakeHitAttacker(power, _owner);
		}
		else if (item)
		{
			if (mine)
				item.TakeHit(power);
		}
		else
		{
			return;
		}

		if (fxParticle)
		{
			GameObject go = CFX_SpawnSystem.GetNextObject(fxParticle, true);
			go.transform.position = transform.position;
		}
		BackToPool();
	}

	void BackToPool()
	{
		_flying = false;
		GameObjectPool.instance.PoolObject("Common", gameObject, name);
	}
}
