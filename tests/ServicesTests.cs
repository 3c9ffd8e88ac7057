using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ServicesTests : GameTest
{
	ITestOutputHelper o;
	public ServicesTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Explore()
	{
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "key Alpha0", "key F", "click PlayerSelection OnNextClicked", "wait 1", "click TrackSelection OnChangeTrack Map_OperationDustEyes", "click TrackSelection OnNextClicked", "wait 3");
		var gc = GameController.Instance;
		foreach (var t in gc.tankList)
			o.WriteLine($"{t.name} {t.tankAnim.color} en={t.Energy} pos={t.transform.position} right={t.transform.right} input={t.input?.Type}");
		for (int k = 0; k < 10; k++) { Do("hold F 0.5", "hold Keypad8 0.5"); o.WriteLine($"t={Time.time} " + string.Join(" | ", gc.tankList.Select(g => $"en={g.Energy} pos={g.transform.position} dead={g.Dead}")) + $" bullets={Object.FindObjectsOfType<Bullet>().Length}"); }
		o.WriteLine(Shown());
	}
}
