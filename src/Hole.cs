/*
 * Trap that captures a tank entering its trigger. It disables the tank's control, physics and
 * powerup and starts its hole animation, and Update then pulls the tank toward the hole each
 * frame. Once the tank is within 0.1 units, Die schedules its Hole death with a 1.3f delay.
 * Online, only the client that owns the tank reacts, and it tells the others through the HoleFX
 * RPC.
 */
using UnityEngine;

public class Hole : MonoBehaviour
{
    public TankControl _attacker;
    public bool tankDying;

    
    void Update()
    {
        if (_attacker && tankDying)
        {
            Vector3 newPos = _attacker.physics.Tr.position;
            // Moves a fixed fraction of the remaining gap each frame, so the approach slows down
            // as it nears the hole. At 60 fps that is about 17% per frame.
            newPos = Vector3.Lerp(newPos, transform.position, Time.deltaTime*10);
            _attacker.transform.position = newPos;

            if (Vector3.Distance(newPos, transform.position) < .1f)
            {
                Die();
            }
        }
      
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Tank"))
        {
           TankControl tank  = other.GetComponentInParent<TankControl>();

            if (BattleManager.Instance.battleMode != RaceMode.Online || tank.photonView.isMine)
            {
                _attacker = tank;
                tankDying = true;
                HitTank();

                if (BattleManager.Instance.battleMode == RaceMode.Online)
                {
                    _attacker.photonView.RPC("HoleFX", PhotonTargets.Others);
                }
            }
           
        }
    }

    public void HitTank()
    {
        if (_attacker != null && !_attacker.Dead)
        {
            _attacker.enabled = false;
            _attacker.physics.Toggle(false);
            if (_attacker.powerup)
            {
                _attacker.powerup.Toggle(false);
            }
            
            _attacker.tankAnim.HoleAnim();
        }
    }

    public void Die()
    {
        tankDying = false;
        this.WaitForSecondsAndDo(1.3f, OnWaitDie, _attacker);
    }

    void OnWaitDie(TankControl tc)
    {
        tc.Die(null, DeathType.Hole);
        tc.tankAnim.RestartMove();

        tankDying = false;
    }

    

}
