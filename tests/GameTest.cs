using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the boot scene afresh, its prefs in a new folder, and drives it with the start's commands.
public abstract class GameTest
{
	protected GameTest()
	{
		Boot();
	}

	// On this desktop, or on the device the start's --device option names ("phone"; "ouya", gamer name).
	protected static void Boot(string gsState = null, params string[] device)
	{
		Application.persistentDataPath = Directory.CreateTempSubdirectory("tank").FullName;
		BootScene.device = device;
		BootScene.Build(gsState);
		Engine.Run(0.1f);
	}

	// The game quits (prefs written) and starts again on the same device.
	protected static void Restart(string gsState = null)
	{
		PlayerPrefs.Save();
		BootScene.Build(gsState);
		Engine.Run(0.1f);
	}

	protected static void Do(params string[] commands)
	{
		foreach (var c in commands)
			Program.Command(c);
	}

	protected static string Shown()
	{
		return BootScene.Shown();
	}

	// Pieces put in the level being played, as a level designer would.
	protected static void Place(params string[] pieces)
	{
		foreach (var p in pieces)
			Do("click Designer Place \"" + p + "\"");
	}

	protected static TankControl Tank(int i)
	{
		return GameController.Instance.tankList[i];
	}

	// A player's panel line in what is shown.
	protected static string Panel(TankColor c)
	{
		return Shown().Split('\n').FirstOrDefault(l => l.StartsWith("[Player Status " + c + "]"));
	}
}
