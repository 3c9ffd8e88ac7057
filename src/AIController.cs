using System;
using System.Collections.Generic;
using UnityEngine;

// What the NPC tanks may chase and shoot at, and the news that one of those died.
public class AIController : MonoBehaviour
{
	public static AIController Instance;

	public static event Action<ITrackable> OnTargetDied;

	public List<ITrackable> targetList = new List<ITrackable>();
	public float CheckShotInterval = 0.5f;
	public float alertDistance = 6f;

	void Awake()
	{
		Instance = this;
		OnTargetDied = null;
	}

	// After every Awake: GameController's clears OnTankDied.
	void Start()
	{
		GameController.OnTankDied += TargetDied;
	}

	public void AddTarget(ITrackable target)
	{
		if (!targetList.Contains(target))
			targetList.Add(target);
	}

	public void RemoveTarget(ITrackable target)
	{
		if (targetList.Remove(target))
			TargetDied(target);
	}

	void TargetDied(ITrackable target)
	{
		if (OnTargetDied != null)
			OnTargetDied(target);
	}

	public void AlertNearbyTanks(TankAI tank)
	{
		foreach (TankAI t in FindObjectsOfType<TankAI>())
		{
			if (Vector3.Distance(t.physics.Tr.position, tank.physics.Tr.position) < alertDistance)
				t.Alert();
		}
	}
}
