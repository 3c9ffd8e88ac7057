using UnityEngine;
using InControl;

public static class TagLayerEnum
{
	// Short code of the credits virtual good.
	public static string creditsItem = "credits";

	public static Color ConvertTankColor(this TankColor color)
	{
		switch (color)
		{
		case TankColor.Red:
			return Color.red;
		case TankColor.Green:
			return Color.green;
		case TankColor.Blue:
			return Color.blue;
		case TankColor.Yellow:
			return Color.yellow;
		default:
			return Color.gray;
		}
	}

	// Pool name of a tank type's turret prefab, e.g. "Turret_Hyper".
	public static string ConvertTankName(TankType type)
	{
		return "Turret_" + type;
	}

	// Prefab name of a campaign level, "Campaign_0" to "Campaign_9".
	public static string GetTrackPrefab(int level)
	{
		return "Campaign_" + level;
	}

	// The second keyboard player uses WASD and the mouse; otherwise the scheme follows the last
	// input: keys the arrows and keypad, a device the pad (touch on mobile), else keyboard and mouse.
	public static PlayerInputSetup.InputType CheckInputType(BindingSourceType lastInputType, bool alternativeKeyboard)
	{
		if (alternativeKeyboard)
			return PlayerInputSetup.InputType.KeyboardMouse;
		if (lastInputType == BindingSourceType.KeyBindingSource)
			return PlayerInputSetup.InputType.KeyboardPad;
		if (lastInputType == BindingSourceType.DeviceBindingSource)
			return ApplicationManager.Instance.isMobile ? PlayerInputSetup.InputType.Mobile : PlayerInputSetup.InputType.Controller;
		return PlayerInputSetup.InputType.KeyboardMouse;
	}

	extension(PlayerActionSet set)
	{
		public BindingSourceType LastInputType { get { return (BindingSourceType)set.LastInputTypeValue; } }
	}
}
