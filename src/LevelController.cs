using System.Collections.Generic;
using UnityEngine;

// The level's root: registries of its structures and items by cell id, its container, camera and
// spawn points, and the level's RPCs.
public class LevelController : MonoBehaviour
{
	public static LevelController Instance;

	public TrackType track;
	public Transform ctr;
	public Camera levelCamera;
	public Transform[] spawnPoints;
	[HideInInspector]
	public PhotonView photonView;

	public List<Structure> structures = new List<Structure>();
	public Dictionary<int, Structure> dictStructures = new Dictionary<int, Structure>();
	public Dictionary<int, PWItem> dictItems = new Dictionary<int, PWItem>();

	void Awake()
	{
		Instance = this;
		photonView = GetComponent<PhotonView>();
	}

	void Start()
	{
		// Structures take their id from their cell in Awake, so they are gathered once all have woken.
		foreach (Structure structure in GetComponentsInChildren<Structure>())
		{
			if (!structures.Contains(structure))
				structures.Add(structure);
			dictStructures[structure.id] = structure;
		}
	}

	public Transform GetRebornSpawnPoint(TankControl tank)
	{
		return spawnPoints[tank.playerNum % spawnPoints.Length];
	}

	T GetStructure<T>(short id) where T : Structure
	{
		Structure structure;
		dictStructures.TryGetValue(id, out structure);
		return structure as T;
	}

	[PunRPC]
	public void DestroyStructure(short id)
	{
		Structure structure = GetStructure<Structure>(id);
		if (structure)
			structure.Die();
	}

	[PunRPC]
	public void DestroyItem(short id, bool feedback)
	{
		PWItem item;
		if (dictItems.TryGetValue(id, out item))
			item.Die(feedback);
	}

	[PunRPC]
	public void DominateStructure(short id, short energy)
	{
		DOMStructure dom = GetStructure<DOMStructure>(id);
		if (dom && dom.currentTank)
			dom.Dominate(dom.currentTank);
	}

	[PunRPC]
	public void OnFlagCaptured(short id)
	{
		FlagStructure flag = GetStructure<FlagStructure>(id);
		if (flag && flag.currentTank)
			flag.OnFlagDelivered();
	}

	[PunRPC]
	public void SyncBaseEnergy(short id, short power)
	{
		HQStructure hq = GetStructure<HQStructure>(id);
		if (hq)
			hq.SyncShot(power, null);
	}
}
