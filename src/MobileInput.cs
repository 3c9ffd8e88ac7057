/*
 * Enables one of two touch-button sets, normal or the alternate touchBtPW set, always alongside
 * defaultTouchBt, or hides every button and turns TouchManager controls off. The static withPW
 * flag remembers the chosen set so RestoreLastTouchBt can reapply it.
 */
using UnityEngine;
using InControl;

public class MobileInput : BaseInput 
{
	public TouchControl[] touchBt;
	public TouchControl[] touchBtPW;
	public TouchControl[] defaultTouchBt;
	public static bool withPW;
	public static MobileInput Instance;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public void RestoreLastTouchBt()
	{
		if(withPW)	TogglePWTouchBts();
		else if(!withPW) ToggleNormalTouchBts();
	}

	public void ToggleNormalTouchBts()
	{
		withPW = false;
		TouchManager.ControlsEnabled = true;

		foreach(var bt in touchBt)	bt.enabled = true;
		foreach(var bt in touchBtPW)	bt.enabled = false;

		foreach(var bt in defaultTouchBt)	bt.enabled = true;
	}

	public void TogglePWTouchBts()
	{
		withPW = true;
		TouchManager.ControlsEnabled = true;

		foreach(var bt in touchBt)	bt.enabled = false;
		foreach(var bt in touchBtPW)	bt.enabled = true;

		foreach(var bt in defaultTouchBt)	bt.enabled = true;
	}

	public void DisableAllTouchBts()
	{
		// withPW is left unchanged here, so a later RestoreLastTouchBt brings back the set that
		// was showing before.
		TouchManager.ControlsEnabled = false;

		foreach(var bt in touchBt)	bt.enabled = false;
		foreach(var bt in touchBtPW)	bt.enabled = false;

		foreach(var bt in defaultTouchBt)	bt.enabled = false;
	}
}
