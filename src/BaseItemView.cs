/*
 * Stores the item passed to Setup and hands it to the registered click listener on OnClick;
 * subclasses call base.Setup to keep it.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

public class BaseItemView : MonoBehaviour
{
	public virtual void Setup(BaseItem baseItem)
	{
		_baseItem = baseItem;
	}

	public virtual void OnClick()
	{
        Debug.Log("Clicked");
		// With no listener set, a click only logs.
		if(_callback != null)
			_callback(_baseItem);
	}

	public virtual void SetOnClickListener(Action<BaseItem> onBaseItemClicked)
	{
		_callback = onBaseItemClicked;
	}

	protected BaseItem _baseItem;
	Action<BaseItem> _callback;

}
