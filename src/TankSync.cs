/*
 * Applies Photon RPCs to the TankControl on the same object, fetched in Awake. UpdateLife and Die
 * mirror what the owning tank sends after hits and deaths. The others switch tank type, activate
 * powerups, spawn defenses and play the hole effect.
 */
using InControl;
using System.Collections.Generic;
using UnityEngine;

public class TankSync : MonoBehaviour
{
   
    TankControl tank;

    public int baseSpawnPointId;
    void Awake()
    {
        tank = GetComponent<TankControl>();
    }

    [PunRPC]
    public void UpdateLife(short p_life, short p_energy, short p_energyShield)
    {
        // Energy goes through its setter so the panel updates; lifes is written directly and shown
        // at the end.
        tank.Energy = p_energy;
        tank.lifes = p_life;

        tank.shield.Energy = p_energyShield;
        if (tank.shield.Energy <= 0) {
            tank.shield.Toggle(false);
        }

        PlayerPanelController.Instance.UptateLife(tank.lifes, tank.tankAnim.color);
    }

    [PunRPC]
    public void Die(int playerId, short deathType)
    {
        // -1 is TankControl.Die's code for no attacker.
        if (playerId == -1)
        {
            tank.Die(null, (DeathType)deathType);
        }else
        {
            Player p = BattleManager.Instance.GetPlayer(playerId);
            tank.Die(p.tank, (DeathType)deathType);
        }
    }

    [PunRPC]
    public void ChangeTankType(int pwType)
    {
        tank.ChangeTankType((PWType)pwType);
    }


    [PunRPC]
    public void ActivatePW(int pwType) {
        PWType t = (PWType)pwType;
        List<PWActivable> powers = new List<PWActivable>(tank.GetComponentsInChildren<PWActivable>());
        PWActivable power = powers.Find(obj => obj.type == t);
        
        // The old powerup is switched off unless it or the new one is a Shield, so a shield can
        // run beside another powerup.
        if (tank.powerup != null && tank.powerup.enabled && tank.powerup.type != PWType.Shield && t != PWType.Shield) {
            tank.powerup.Toggle(false);
        }

        tank.powerup = power;
        power._tank = tank;
        power.Toggle(true);
    }

    [PunRPC]
    public void SpawnDefense(Vector2 pos, short p_type) {
        // Uses whichever powerup ActivatePW set last.
        tank.powerup.Spawn(pos);
    }

    [PunRPC]
    public void HoleFX() {
        tank.enabled = false;
        tank.physics.Toggle(false);
        if (tank.powerup) {
            tank.powerup.Toggle(false);
        }

        tank.tankAnim.HoleAnim();
    }

}
