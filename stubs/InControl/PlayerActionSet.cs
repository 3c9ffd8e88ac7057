// Stand-in for InControl: action sets, actions and bindings, read from the engine's keys and mouse buttons and from an input device.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public enum Key { None, A, D, F, S, W, Key0, Pad0, Pad7, Pad8, UpArrow, DownArrow, LeftArrow, RightArrow }

	public enum Mouse { None, LeftButton, RightButton }

	public class BindingListenOptions
	{
	}

	// Kinds are numbered as the game's own BindingSourceType (src/InControl), which this assembly cannot see.
	public class BindingSource
	{
		internal const int DeviceKind = 1, KeyKind = 2, MouseKind = 3;
		internal int kind;
		internal KeyCode key;
		internal InputControlType control;

		internal bool Read(InputDevice device, bool wentDown)
		{
			if (kind == DeviceKind)
				return wentDown ? device.WasPressed(control) : device.IsPressed(control);
			return wentDown ? Input.GetKeyDown(key) : Input.GetKey(key);
		}
	}

	public abstract class PlayerActionSet
	{
		// The device read by device bindings; unset, it is InputManager.ActiveDevice.
		InputDevice device;
		public InputDevice Device { get { return device ?? InputManager.ActiveDevice; } set { device = value; } }
		// Stand-in only: the BindingSourceType value of the binding that went down last; the game reads it
		// as LastInputType through an extension property in src (C# 14).
		public int LastInputTypeValue;

		protected PlayerAction CreatePlayerAction(string name)
		{
			return new PlayerAction(this);
		}

		protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			return new PlayerTwoAxisAction(negativeX, positiveX, negativeY, positiveY);
		}
	}

	public class PlayerAction
	{
		PlayerActionSet owner;
		List<BindingSource> bindings = new List<BindingSource>();

		internal PlayerAction(PlayerActionSet owner)
		{
			this.owner = owner;
		}

		// Key names follow KeyCode's, with PadN as KeypadN and KeyN as AlphaN.
		public void AddDefaultBinding(Key key)
		{
			string name = key.ToString();
			name = name.StartsWith("Pad") ? "Keypad" + name.Substring(3) : name.StartsWith("Key") ? "Alpha" + name.Substring(3) : name;
			bindings.Add(new BindingSource { kind = BindingSource.KeyKind, key = Enum.Parse<KeyCode>(name) });
		}

		public void AddDefaultBinding(Mouse button)
		{
			bindings.Add(new BindingSource { kind = BindingSource.MouseKind, key = button == Mouse.LeftButton ? KeyCode.Mouse0 : KeyCode.Mouse1 });
		}

		public void AddDefaultBinding(InputControlType control)
		{
			bindings.Add(new BindingSource { kind = BindingSource.DeviceKind, control = control });
		}

		public bool IsPressed { get { return Read(false); } }

		// True on the frame one of its bindings goes down; that binding's kind becomes the set's LastInputTypeValue.
		public bool WasPressed { get { return Read(true); } }

		internal float Value { get { return IsPressed ? 1f : 0f; } }

		public static implicit operator bool(PlayerAction action)
		{
			return action.IsPressed;
		}

		bool Read(bool wentDown)
		{
			InputDevice device = owner.Device;
			foreach (BindingSource binding in bindings)
			{
				if (binding.Read(device, wentDown))
				{
					if (wentDown)
						owner.LastInputTypeValue = binding.kind;
					return true;
				}
			}
			return false;
		}
	}

	public class PlayerTwoAxisAction
	{
		PlayerAction left, right, down, up;

		internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
		{
			left = negativeX;
			right = positiveX;
			down = negativeY;
			up = positiveY;
		}

		public Vector2 Vector { get { return new Vector2(right.Value - left.Value, up.Value - down.Value); } }
	}
}
