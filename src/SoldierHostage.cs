/*
 * Hostage soldier that the first tank in GameController.tankList must reach. Spawn registers it as
 * an AI target and finishes its birth after a short delay. Contact with that tank scores a
 * campaign rescue and removes the soldier. Any other tank, or a bullet once invincibility has
 * ended, kills it with effects. Both exits unregister it from AIController.
 */
using UnityEngine;

public class SoldierHostage : BaseSpawnable, ITrackable
{
    public SoldierHostage() { }
   

    public bool dead;
    public GameObject fxParticle;
    public AudioClip spawnClip;
    public AudioClip deathClip;
    public AudioClip thanksCLip;
 

    TankControl _tank;
    [SerializeField]
    Animator animator;


    public override void Spawn()
    {
        _tank = GameController.Instance.tankList[0];
        dead = false;
        SoundManager.Instance.PlaySound(spawnClip);
        Register();
        this.WaitForSecondsAndDo(.2f, FinishBorn);
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        // Guards against a second trigger arriving before Destroy takes effect at the end of the
        // frame.
        if (dead)
            return;

        if (other.tag.Equals("Tank"))
        {
            TankControl tank = other.GetComponentInParent<TankControl>();

            if (_tank == tank)
            {
                GMCampaign.Instance.scoreCamp.OnRescueSoldier();
                Rescue();
            }
            else
            {
                Die();
            }
        }
        else if (!invincible)
        {
            Bullet bullet = other.GetComponent<Bullet>();
            if (bullet)
            {
                Die();
            }
        }
    }

    public void Rescue()
    {
        dead = true;
        SoundManager.Instance.PlaySound(thanksCLip);

        Destroy(gameObject);
        Unregister();
    }

    public void Die()
    {
        Debug.Log("Die mine");
        dead = true;

        if (fxParticle)
        {
            GameObject go = CFX_SpawnSystem.GetNextObject(fxParticle, true);

            go.transform.position = transform.position;
        }

        SoundManager.Instance.PlaySound(deathClip);

        Destroy(gameObject);
        Unregister();

    }
    public bool Trackable()
    {
        return true;
    }

    public Transform GetTr()
    {
        return transform;
    }

    public void Register()
    {
        AIController.Instance.AddTarget(this);
    }

    public void Unregister()
    {
        AIController.Instance.RemoveTarget(this);
    }

    public TargetType GetTargetType()
    {
        return TargetType.Soldier;
    }

    public Collider2D GetCollider()
    {
        // _collider is set in BaseSpawnable.Awake.
        return _collider;
    }
}
