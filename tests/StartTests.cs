/*
 * Checks that the main menu is shown first, and that after a local-race click and a wait, player
 * selection replaces it.
 */
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void MenuShowsFirstThenPlayerSelection()
	{
		Assert.StartsWith("[MainMenu]", Shown());
		Do("click MainMenu OnLocalRaceClicked", "wait 1");
		Assert.Contains("[PlayerSelection]", Shown());
		Assert.DoesNotContain("[MainMenu]", Shown());
	}
}
