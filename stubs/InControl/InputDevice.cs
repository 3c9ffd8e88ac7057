// Stand-in for InControl: input devices whose controls are pressed and released by the start or a test, the input manager's active device, touch controls.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public enum InputControlType
	{
		None, LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight,
		DPadUp, DPadDown, DPadLeft, DPadRight, Action1, Action2, Action3
	}

	public class InputDevice
	{
		public string Name;
		Dictionary<InputControlType, int> downFrame = new Dictionary<InputControlType, int>();

		public InputDevice(string name)
		{
			Name = name;
		}

		// Stand-in only: the control is held from the next frame until released.
		public void Press(InputControlType control)
		{
			if (!downFrame.ContainsKey(control))
				downFrame[control] = Time.frameCount + 1;
		}

		public void Release(InputControlType control)
		{
			downFrame.Remove(control);
		}

		internal bool IsPressed(InputControlType control)
		{
			int frame;
			return downFrame.TryGetValue(control, out frame) && Time.frameCount >= frame;
		}

		internal bool WasPressed(InputControlType control)
		{
			int frame;
			return downFrame.TryGetValue(control, out frame) && Time.frameCount == frame;
		}
	}

	public static class InputManager
	{
		// Settable by the start or a test; never null.
		public static InputDevice ActiveDevice = new InputDevice("Default");
	}

	public static class TouchManager
	{
		public static bool ControlsEnabled = true;
	}

	public class TouchControl : MonoBehaviour
	{
	}
}
