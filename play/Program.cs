// The start: builds the boot scene and runs the frame loop on commands read one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using InControl;
using UnityEngine;

public class Program
{
	static Dictionary<string, InputDevice> pads = new Dictionary<string, InputDevice>();

	public static void Main(string[] args)
	{
		// --device phone, or --device ouya <gamer name>; another argument is the GameSparks state file.
		int d = Array.IndexOf(args, "--device");
		if (d >= 0)
		{
			BootScene.device = args.Skip(d + 1).Take(args[d + 1] == "ouya" ? 2 : 1).ToArray();
			args = args.Take(d).Concat(args.Skip(d + 1 + BootScene.device.Length)).ToArray();
		}
		BootScene.Build(args.Length > 0 ? File.ReadAllText(args[0]) : null);
		Engine.Run(0.1f);
		for (string line; !Engine.quitRequested && (line = Console.ReadLine()) != null;)
		{
			if (line.Trim() == "quit")
				break;
			try
			{
				Command(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: " + e.Message);
			}
		}
	}

	// One typed command; the tests drive the game through it too.
	public static void Command(string line)
	{
		var a = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
		if (a.Length == 0 || a[0].StartsWith("#"))
			return;
		Console.WriteLine("> " + line.Trim());
		Run(a);
	}

	// Each command but show is followed by a few frames so the game reacts.
	static void Run(string[] a)
	{
		switch (a[0])
		{
			case "click":
				BootScene.Click(a[1], a[2], a.Length > 3 ? a[3] : null);
				break;
			case "key":
				Input.Press(Key(a[1]));
				Engine.Step();
				Input.Release(Key(a[1]));
				break;
			case "hold":
				Input.Press(Key(a[1]));
				Engine.Run(Seconds(a[2]));
				Input.Release(Key(a[1]));
				break;
			case "wait":
				Engine.Run(Seconds(a[1]));
				break;
			case "answer":
				MNPopup.Answer(Enum.Parse<MNDialogResult>(a[1], true));
				break;
			case "pad":
				// A controller, plugged in on first use, is the active device while its control is pressed.
				if (!pads.TryGetValue(a[1], out var pad))
					pads[a[1]] = pad = new InputDevice(a[1]);
				var active = InputManager.ActiveDevice;
				var control = Enum.Parse<InputControlType>(a[2], true);
				InputManager.ActiveDevice = pad;
				pad.Press(control);
				Engine.Run(a.Length > 3 ? Seconds(a[3]) : Engine.StepTime);
				pad.Release(control);
				InputManager.ActiveDevice = active;
				break;
			case "network":
				// Without a network the Photon connection drops too.
				Application.internetReachability = a[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				if (a[1] == "off")
					PhotonNetwork.Disconnect();
				break;
			case "join":
				var props = new ExitGames.Client.Photon.Hashtable();
				foreach (var kv in a.Skip(2).Select(s => s.Split('=', 2)))
					props[kv[0]] = Value(kv[1]);
				PhotonNetwork.AddRemotePlayer(a[1])?.SetCustomProperties(props);
				break;
			case "leave":
				PhotonNetwork.RemoveRemotePlayer(a[1]);
				break;
			case "from":
				From(a[1], a[2], a.Skip(3).ToArray());
				break;
			case "show":
				Console.Write(BootScene.Shown());
				return;
			default:
				Console.WriteLine("Error: unknown command " + a[0]);
				return;
		}
		Engine.Run(0.1f);
	}

	// What another player's client sends: `rpc <method> <values…>`, `event <code> <values…>` or `state <values…>`.
	static void From(string sender, string what, string[] a)
	{
		var values = a.Skip(what == "state" ? 0 : 1).Select(Value).ToArray();
		switch (what)
		{
			case "rpc":
				PhotonNetwork.ReceiveRPC(sender, a[0], values);
				break;
			case "event":
				PhotonNetwork.ReceiveEvent(sender, byte.Parse(a[0]), values.Length == 1 ? values[0] : values);
				break;
			case "state":
				PhotonNetwork.ReceiveState(sender, values);
				break;
			default:
				throw new ArgumentException("from " + sender + " rpc, event or state");
		}
	}

	// A typed value: 7 an int, 0.5 a double, (short)7 a short, 2,-1 or 2,-1,0 a vector, else the word.
	static object Value(string s)
	{
		if (s.StartsWith("(short)"))
			return short.Parse(s.Substring(7));
		if (int.TryParse(s, out int i))
			return i;
		if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
			return d;
		if (!s.Contains(','))
			return s;
		var v = s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
		return v.Length == 2 ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v[2]);
	}

	static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	static float Seconds(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
