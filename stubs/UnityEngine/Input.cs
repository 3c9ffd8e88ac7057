// Stand-in for the Unity engine: Input (keys and mouse pressed by the start or a test), KeyCode, touches.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Canceled }

	public static class Input
	{
		static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), tapped = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), prev = new HashSet<KeyCode>();

		public static void Press(KeyCode key) { pressed.Add(key); tapped.Add(key); }
		public static void Release(KeyCode key) { pressed.Remove(key); }
		internal static void Advance()
		{
			prev = held;
			held = new HashSet<KeyCode>(pressed.Concat(tapped));
			tapped.Clear();
		}
		internal static void Reset() { pressed.Clear(); tapped.Clear(); held.Clear(); prev.Clear(); }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !prev.Contains(key); }
	}

	// The keys the game reads (its own, InControl's bindings and NGUI's key bindings).
	public enum KeyCode { Escape, Alpha0, A, D, F, S, W, Keypad0, Keypad7, Keypad8, UpArrow, DownArrow, RightArrow, LeftArrow, Mouse0, Mouse1 }
}
