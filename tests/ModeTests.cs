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
			"click TrackSelection OnRightArrowClicked", "click TrackSelection OnRightArrowClicked", "click TrackSelection OnNextClicked", "wait 0.5",
			"click Designer Place \"FlagBase 2 -2\"", "click Designer Place \"Flag 5 -2\"", "wait 3");
		var t = GameController.Instance.tankList[0];
		for (int i = 0; i < 3; i++)
		{
			Do("hold RightArrow 1.2"); o.WriteLine(t.transform.position + " " + (t.Flag != null));
			Do("hold LeftArrow 1.2"); o.WriteLine(t.transform.position + " " + (t.Flag != null));
		}
		o.WriteLine(Shown());
	}
}
