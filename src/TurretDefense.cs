/*
 * A turret that fires at tanks inside its trigger area. OnTriggerStay2D keeps a list of tanks in
 * range, snaps the turret to one of four directions toward the touching collider and fires
 * whenever the timer passes the turret's rate. A turret built by a tank takes its colour, never
 * targets its creator and, when the creator is controlled, frees its pathfinding cell and
 * registers as an AI target. An ownerless turret ignores NPC tanks and counts toward the campaign
 * score when destroyed. The list is pruned on exit, after each shot and on
 * GameController.OnTankDied, and canShot drops to false when it empties.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurretDefense : Structure, ITrackable
{
	public Turret turret;
	protected float _timer;
    public bool canShot;

    public List<TankControl> tanks;
    //ALL PLAYERS
    public TankControl tankCreator;
    public SpriteRenderer sprite;

    public float startTimer;  //to adjust triple turret

    Collider2D _collider;

	// Use this for initialization
	public override void Start () 
	{
		base.Start();

		turret.tanktype = TankType.DoubleTrouble;
		canShot = false;
        tanks = new List<TankControl>();
        
        //Player base
        if (tankCreator)
        {
            sprite.color = tankCreator.tankAnim.color.ConvertTankColor();
            turret.Tank = tankCreator;
            if (tankCreator.Controlled)
            {
            
	            PathController.Instance.RemoveWall(x, y);

                Register();
            }
        }
        
        // Adds itself to LevelController's lists only once, keyed by the grid id.
        if (!LevelController.Instance.dictStructures.ContainsKey(id))
        {
            LevelController.Instance.structures.Add(this);
            LevelController.Instance.dictStructures.Add(id, this);
        }

        _collider = GetComponent<Collider2D>();
        // The collider stays off for half a second, so no trigger fires right after placement.
        _collider.enabled = false;
        this.WaitForSecondsAndDo(0.5f, Activate);

        // With rate 1, a startTimer of 0.5 lets the first shot come half a second after Start
        // instead of one second, so turrets started together fire out of step.
        _timer = startTimer;

        // Unsubscribed in OnDestroy, so the static event does not keep calling a destroyed turret.
        GameController.OnTankDied += OnTankDied;
	}

    void Activate()
    {
        _collider.enabled = true;
    }
	
	// Update is called once per frame
	void Update () 
	{
		_timer+= Time.deltaTime;

        if (!canShot)
            return;
	}

    void OnTriggerStay2D(Collider2D other)
    {
        if (dead)
            return;
        
        TankControl tank = other.GetComponentInParent<TankControl>();
        if (tankCreator == tank)
            return;

        if (!tanks.Contains(tank))
            tanks.Add(tank);

        if (tankCreator == null && tank.NPC)
            return;

        if (tank == null || tank.Dead)
            return;

        canShot = true;

        Vector3 dir = other.transform.position - transform.position;
        dir.Normalize();
        float dirx = dir.x;
        float diry = dir.y;

        // Aims along the stronger axis only: direction (0.6, -0.8) points the turret down.
        if (Mathf.Abs(dirx) > Mathf.Abs(diry))
            transform.up = Vector3.right * Mathf.Sign(dirx);
        else
            transform.up = Vector3.up * Mathf.Sign(diry);

        if (_timer > turret.rate)
        {
            _timer = 0;
            turret.Fire();

            CheckTankList();
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (dead)
            return;
        
        TankControl tank = other.GetComponentInParent<TankControl>();

        if (tanks.Contains(tank))
            tanks.Remove(tank);

        if (tanks.Count == 0)
            canShot = false;
    }

    void CheckTankList()
    {
        //fix null references
        for (int i = 0; i < tanks.Count; ++i)
        {
            if (tanks[i] == null || tanks[i].Dead)
            {
                tanks.RemoveAt(i);
                // Steps back after a removal, so the element shifted into this slot is still
                // checked.
                i--;
            }
        }

        if (tanks.Count == 0)
            canShot = false;
    }

    void OnTankDied(TankControl p_tank)
    {
        if (tanks.Contains(p_tank))
            tanks.Remove(p_tank);

        if (tanks.Count == 0)
            canShot = false;
    }

    void OnDestroy()
    {
        GameController.OnTankDied -= OnTankDied;
    }

	public override void Die ()
	{
		base.Die();
        
        // Leaves the AI target list after the base death has run.
        Unregister();

        if (!tankCreator)
            GMCampaign.Instance.scoreCamp.OnNPCTurretDestroyed();
	}

	public override void SetupLayer()
    {
        // The shadow and sprite come from a Sprite child and are assigned before the base computes
        // sorting orders; this also runs from Awake, before Start.
        Transform shad = transform.Find("Sprite/Shadow");
        if (shad)
        {
            spriteShadow = shad.GetComponent<SpriteRenderer>();
        }
        spriteStruc = sprite;
        base.SetupLayer();
    }

    #region ITrackable implementation

    public bool Trackable()
    {
        return true;
    }

    public Transform GetTr()
    {
        return this.transform;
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
        return TargetType.Turret;
    }

    public Collider2D GetCollider()
    {
        // Null until Start has run.
        return _collider;
    }

    #endregion
}
