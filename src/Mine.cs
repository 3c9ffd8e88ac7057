/*
 * Mine laid by a tank. Fire tints it with the owner's color and arms it after activationTime by
 * playing its animation and enabling its collider. When another tank touches it, HitTank applies
 * power to that tank only if it is alive and still within attackDistance. Die then spawns the
 * effect, plays the explosion and destroys the mine in every case.
 */
using UnityEngine;

public class Mine : MonoBehaviour
{
    public bool dead;
    public GameObject fxParticle;
    public  AudioClip sfxClip;
    public  AudioClip explosionClip;

    public SpriteRenderer sprite;

    TankControl _tank;
    TankControl _attacker;
    Animator animator;

    [SerializeField]
    public float activationTime;

    [SerializeField]
    public float attackTime;

    public int power = 1;
    public int attackDistance = 1;

    public Mine() {}

    public void Fire(TankControl tank)
    {
        _tank = tank;
        dead = false;
        sprite.color = TagLayerEnum.ConvertTankColor(tank.tankAnim.color);
        this.WaitForSecondsAndDo(activationTime, Activate);
    }

    void Activate()
    {
        animator = GetComponent<Animator>();
        animator.Play("Mine");
        GetComponent<Collider2D>().enabled = true;
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (dead)
            return;

        if (other.tag.Equals("Tank"))
        {
            _attacker = other.GetComponentInParent<TankControl>();
            // The owner can drive over its own mine without setting it off.
            if(_tank == _attacker)
                return;

            // The blast comes attackTime later, and hits only if the tank is still within
            // attackDistance then; the mine is spent, so later tanks no longer set it off.
            dead = true;
            this.WaitForSecondsAndDo(attackTime, HitTank);
            SoundManager.Instance.PlaySound(sfxClip);
        }
    }

    public void HitTank()
    {
        if (_attacker != null && !_attacker.Dead)
        {
            float distance = Vector3.Distance(_attacker.physics.Tr.position, transform.position);

            if (distance < attackDistance)
            {
                // Online, the damage is applied only on the client that owns the victim tank.
                if ((BattleManager.Instance.battleMode != RaceMode.Online || _attacker.photonView.isMine))
                {
                    _attacker.TakeHit(power,_tank);    
                }
                
            }
        }

        Die();
    }

    public void Die()
    {
        dead = true;

        if (fxParticle)
        {
            GameObject go = CFX_SpawnSystem.GetNextObject(fxParticle, true);

            go.transform.position = transform.position;
        }

        SoundManager.Instance.PlaySound(explosionClip);
        Destroy(gameObject);
    }

}
