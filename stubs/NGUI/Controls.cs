// Stand-in for NGUI: event delegates, buttons, toggles, popup lists, inputs, key bindings and the UI camera's selection.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback callback;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
			d.callback();
	}
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// A press: runs onClick while the button is enabled.
	public void OnClick()
	{
		if (enabled && isEnabled)
			EventDelegate.Execute(onClick);
	}
}

public class UIToggle : MonoBehaviour
{
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool started, mValue;

	// Before Start the value is startsActive; after it, a change runs onChange.
	public bool value
	{
		get { return started ? mValue : startsActive; }
		set
		{
			if (!started)
				startsActive = value;
			else if (mValue != value)
			{
				mValue = value;
				EventDelegate.Execute(onChange);
			}
		}
	}

	void Start()
	{
		started = true;
		mValue = startsActive;
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string mValue;

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value)
				return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}

	public void Clear()
	{
		items.Clear();
	}

	public void AddItem(string text)
	{
		items.Add(text);
	}
}

public class UIInput : MonoBehaviour
{
	// A property, so that the start can type: click <input> set_value <text>.
	public string value { get; set; } = "";
}

// Only switched on and off by the game (HowToPlayDialog); no key is ever bound.
public class UIKeyBinding : MonoBehaviour
{
}

public static class UICamera
{
	public enum ControlScheme { Mouse, Controller }

	public static ControlScheme currentScheme;
	static GameObject selected;

	// Selecting sends OnSelect(false) to the old object and OnSelect(true) to the new one.
	public static GameObject selectedObject
	{
		get { return selected; }
		set
		{
			if (selected == value)
				return;
			if (selected != null)
				selected.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
			selected = value;
			if (value != null)
				value.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static bool IsHighlighted(GameObject go)
	{
		return go != null && go == selected;
	}
}
