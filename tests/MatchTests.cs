using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class MatchTests : GameTest
{
	ITestOutputHelper o;
	public MatchTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Explore()
	{
		Do("click MainMenu OnLocalRaceClicked", "wait 1", "key Alpha0", "key F", "click PlayerSelection OnNextClicked", "wait 1", "click TrackSelection OnNextClicked", "wait 2");
		var gc = GameController.Instance;
		foreach (var t in gc.tankList)
			o.WriteLine($"{t.name} {t.tankAnim.color} en={t.Energy} lifes={t.lifes} pos={t.transform.position} enabled={t.enabled} input={t.input?.Type} inv={t.Invencible}");
		Do("click Designer Place \"Block 5 -2 Shield\"", "click Designer Place \"Block 7 -2 Health\"");
		foreach (var st in Object.FindObjectsOfType<Structure>()) o.WriteLine($"{st.name} {st.transform.position} {st.energy} {st.spawnItem} {st.GetComponent<Collider2D>().enabled}");
		Do("hold Keypad8 0.5");
		foreach (var st in Object.FindObjectsOfType<Structure>()) o.WriteLine($"{st.name} {st.transform.position} {st.energy} {st.spawnItem}");
		foreach (var st in Object.FindObjectsOfType<PWItem>()) o.WriteLine($"{st.name} {st.transform.position}");
		o.WriteLine(string.Join(",", Object.FindObjectsOfType<Bullet>().Select(b => b.transform.position.ToString())));
	}
}
