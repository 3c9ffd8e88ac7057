/*
 * Deathmatch variant that, after the base setup, sets every player's tank Energy to startEnergy.
 */
using UnityEngine;

public class GMOneShot : GMDeathMatch
{
    public int startEnergy;
    public GMOneShot()  {}
   
    public override void StartGame()
    {
        base.StartGame();
        foreach (Player player in playerList)
        {
            player.tank.Energy = startEnergy;
        }

    }
}
