// Stand-in for Cartoon FX's CFX_SpawnSystem: pooled instances of a prefab, reused when inactive.
using System.Collections.Generic;
using UnityEngine;

public static class CFX_SpawnSystem
{
	static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

	public static GameObject GetNextObject(GameObject sourceObj, bool activateObject)
	{
		List<GameObject> pool;
		if (!pools.TryGetValue(sourceObj, out pool)) pools[sourceObj] = pool = new List<GameObject>();
		pool.RemoveAll(o => o == null);
		var go = pool.Find(o => !o.activeSelf);
		if (go == null)
		{
			go = Object.Instantiate(sourceObj);
			go.SetActive(false);
			pool.Add(go);
		}
		// activateObject is ignored here, unlike Cartoon FX, which activates only when true.
		go.SetActive(true);
		return go;
	}
}
