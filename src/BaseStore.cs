/*
 * Base component for in-app stores: its purchase and cache methods are empty virtual hooks for
 * subclasses, and it exposes a BuyResult callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BaseStore : MonoBehaviour {
	
	public bool storeEnabled;
    
    public List<string> productIdentifiers;

    public Action<bool, int, int> BuyResult;

    public virtual void Purchase(int id)
    {

    }

    //Сохранение покупки
    public virtual void CachePurchase()
    {
    }

    public virtual void LoadCache()
    {

    }
}
