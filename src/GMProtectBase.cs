/*
 * Mode whose extra score per tank is the base count PlayerPanelController reports for that tank's
 * color.
 */
using UnityEngine;

public class GMProtectBase : GMBase
{
    public GMProtectBase() { }
	// Use this for initialization

    public override void StartGame()
    {
        base.StartGame();
    }

    public override int GetExtraScore(TankControl tank)
    {
        int score = PlayerPanelController.Instance.GetBases(tank.tankAnim.color);
        return score;
    }
}
