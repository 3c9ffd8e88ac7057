using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CampaignTests : GameTest
{
	[Fact]
	public void Explore()
	{
		Boot("{\"credits\":2}");
		Do("click MainMenu OnCampaignClicked", "wait 3", "click Campaign OnNextClicked", "wait 1", "click Designer Place \"NPC_Boss 7 -2\"");
		var npc = UnityEngine.Object.FindObjectOfType<TankAI>();
		var me = GameController.Instance.tankList[0];
		var nav = npc.GetComponent<TankAINav>();
		for (int i = 0; i < 20; i++)
		{
			Do("wait 0.5");
			Console.WriteLine($"npc {npc.transform.position} r {npc.transform.right} cell {nav.currentGridPos} end {nav.endGridPos} next {nav.nextGridPos} mv {nav.moveVec} tgt {nav.targetName} me {me.transform.position} lifes {me.lifes} e {me.Energy} npcE {npc.Energy} won {GMCampaign.Instance.PlayerWon} fin {GMCampaign.Instance.finished}");
			if (i == 10) Do("hold Mouse0 3");
		}
		throw new Exception("x");
	}
}
