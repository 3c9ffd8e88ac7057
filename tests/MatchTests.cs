using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class MatchTests : GameTest
{
	ITestOutputHelper o;
	public MatchTests(ITestOutputHelper o) { this.o = o; }

	void Go(string floor)
	{
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "key Alpha0", "key F", "click PlayerSelection OnNextClicked", "wait 1", "click TrackSelection OnNextClicked", "wait 3");
		if (floor != null) for (int x = 2; x < 14; x++) Do($"click Designer Place \"{floor} {x} -2\"");
		var r = GameController.Instance.tankList[0];
		var p0 = r.transform.position.x;
		Do("hold RightArrow 1");
		var p1 = r.transform.position.x;
		Do("wait 1");
		o.WriteLine($"{floor}: {p1 - p0} then {r.transform.position.x - p1} floor={r.physics.floor}");
	}

	[Fact] public void E1() { Go(null); }
	[Fact] public void E2() { Go("Ice"); }
	[Fact] public void E3() { Go("Road"); }
}
