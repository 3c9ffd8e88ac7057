using System.IO;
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

	protected static void Boot(string gsState = null)
	{
		Application.persistentDataPath = Directory.CreateTempSubdirectory("tank").FullName;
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
}
