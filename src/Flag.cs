using UnityEngine;

// The flag of capture the flag: a tank touching it carries it until it dies or the flag is
// returned on a capture; either way it goes back to where it stood.
public class Flag : MonoBehaviour
{
	public TankControl tank;

	Vector3 _home;

	void Start()
	{
		_home = transform.position;
		GameController.OnTankDied += OnTankDied;
	}

	void OnDestroy()
	{
		GameController.OnTankDied -= OnTankDied;
	}

	void Update()
	{
		if (tank)
			transform.position = tank.physics.Tr.position;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (tank || !other.tag.Equals("Tank"))
			return;

		TankControl t = other.GetComponentInParent<TankControl>();
		if (t.Flag != null || t.Dead)
			return;

		tank = t;
		tank.Flag = this;
	}

	void OnTankDied(TankControl t)
	{
		if (t == tank)
			Return();
	}

	public void Return()
	{
		tank.Flag = null;
		tank = null;
		transform.position = _home;
	}
}
