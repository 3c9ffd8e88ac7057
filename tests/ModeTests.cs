using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ModeTests : GameTest
{
	readonly ITestOutputHelper o;
	public ModeTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Scratch()
	{
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "key Alpha0", "key F", "click PlayerSelection OnNextClicked", "wait 0.5",
			"click TrackSelection OnNextClicked", "wait 0.5",
			"click Designer Place \"Item_Turret 4 -2\"", "wait 3", "hold RightArrow 0.7", "key Keypad7", "wait 1");
		var t = GameController.Instance.tankList[1];
		var d = Object.FindObjectOfType<TurretDefense>();
		o.WriteLine(d.transform.position + " " + t.transform.position);
		for (int i = 0; i < 6; i++)
		{
			Do("hold A 0.5"); o.WriteLine(t.transform.position + " " + t.Energy + " " + d.tanks.Count + " " + d.canShot + " " + d.transform.up + " " + d.turret._bulletSpawnPoint.position + d.turret._bulletSpawnPoint.right);
		}
	}
}
