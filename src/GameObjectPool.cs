using UnityEngine;
using System.Collections.Generic;

// Inactive instances kept by group and name; an empty pool instantiates the named prefab.
public class GameObjectPool : MonoBehaviour
{
	public static GameObjectPool instance;
	Dictionary<string, Stack<GameObject>> pool = new Dictionary<string, Stack<GameObject>>();

	void Awake()
	{
		instance = this;
	}

	// Returns an active instance; with parentToPool false it is taken out of the pool's hierarchy.
	public GameObject GetPrefab(string group, string name, bool parentToPool)
	{
		Stack<GameObject> stack;
		GameObject go;
		if (pool.TryGetValue(group + "/" + name, out stack) && stack.Count > 0)
		{
			go = stack.Pop();
		}
		else
		{
			go = (GameObject)Instantiate(AssetsManager.GetPrefabs(name));
			go.name = name;
		}
		go.transform.parent = parentToPool ? transform : null;
		go.SetActive(true);
		return go;
	}

	public void PoolObject(string group, GameObject go, string name)
	{
		go.SetActive(false);
		go.transform.parent = transform;
		string key = group + "/" + name;
		if (!pool.ContainsKey(key))
			pool[key] = new Stack<GameObject>();
		pool[key].Push(go);
	}
}
