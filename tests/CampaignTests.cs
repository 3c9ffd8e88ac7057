using System;
using UnityEngine;
using Xunit;

public class CampaignTests : GameTest
{
	[Fact]
	public void Explore()
	{
		Boot("{\"credits\":2}");
		Do("click MainMenu OnCampaignClicked", "wait 3", "click Campaign OnNextClicked", "wait 1", "click Designer Place \"NPCBase 7 -2\"", "wait 2");
		var s = GMCampaign.Instance.scoreCamp;
		Console.WriteLine($"before hs={s.highscore} last={s.lastHighscore} score={s.score}");
		Do("hold Mouse0 3");
		s = GMCampaign.Instance.scoreCamp;
		Console.WriteLine($"after hs={s.highscore} last={s.lastHighscore} score={s.score} t={s.timeAmount} pref={PlayerPrefs.GetInt("CampaignHighscore", -5)}");
		Do("wait 8");
		Console.WriteLine(Shown());
		throw new Exception("x");
	}
}
