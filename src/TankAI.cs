/*
 * Drives an NPC tank. Awake makes sure a TankAINav sits on the same object. Each Update lets the
 * nav choose a target and grid path, CheckInput passes the nav's moveVec to physics, and on a
 * timer CheckShot box-casts toward the listed targets and asks the turret to fire when one is in
 * line. Start snaps the tank onto the nav grid and subscribes to AIController.OnTargetDied, so
 * pursuit stops when the chased target dies; OnDestroy unsubscribes. Taking a hit widens the nav's
 * radar and alerts nearby tanks through AIController.
 */
using System;
using UnityEngine;

public class TankAI : TankControl
{
	private TankAINav nav;
	
	[Header("NPC Settings")]
	private SpriteRenderer status;
	
	protected LayerMask layerMask;
	
	public float shotSize;
	
	protected float collSize;
	
	private float shotTimer;
	
	public bool navigate = true;
	
	public bool isCheckShot = true;
	
	protected override void Awake()
	{
		base.Awake();
		// Adding the component when absent means nav is set for every later method in the class.
		this.nav = base.GetComponent<TankAINav>();
		if (this.nav == null)
		{
			this.nav = base.gameObject.AddComponent<TankAINav>();
		}
	}
	
	protected override void Start()
	{
		this.Setup();
		this.InitializePosition();
		AIController.OnTargetDied += this.OnTargetDied;
		this.layerMask = GameBalance.Instance.NPCShotLayer;
		// Status sprite is found by child path and stays hidden until OnPlayerDetected shows it.
		this.status = base.transform.Find("Tank Sprite/Status").GetComponent<SpriteRenderer>();
		this.status.enabled = false;
		// Collider radius is kept so CheckBoxCast can start its box outside the tank's own body.
		this.collSize = this.physics.Radius;
	}
	
	protected override void Update()
	{
		base.Update();
		if (this.navigate)
		{
			this.nav.UpdateNav();
		}
		if (this.isCheckShot)
		{
			// Shot checks run every CheckShotInterval seconds, not every frame; the timer resets
			// to 0 even when no target is trackable.
			this.shotTimer += Time.deltaTime;
			if (this.shotTimer >= AIController.Instance.CheckShotInterval)
			{
				this.shotTimer = 0f;
				if (this.nav.target != null && this.nav.target.Trackable())
				{
					this.CheckShot();
				}
			}
		}
	}
	
	protected override void CheckInput()
	{
		this.physics.Move(this.nav.moveVec);
	}
	
	public void InitializePosition()
	{
		// Rounds the world position to a cell, moves the tank onto that cell and sets both the
		// current and end cells to it, so the nav starts with nothing to travel.
		Vector2 cell = this.nav.ConvertPos(this.physics.Tr.position);
		this.physics.Tr.position = this.nav.GetGridPosition(cell);
		this.nav.currentGridPos.x = cell.x;
		this.nav.currentGridPos.y = cell.y;
		this.nav.endGridPos = this.nav.currentGridPos;
	}
	
	public override void Setup(Player player)
	{
		this.Setup();
	}
	
	/// <summary>
	/// Puts the tank in its NPC start state: one life, no shield energy or power-up, not
	/// invincible, paused, and marked as an NPC and ready.
	/// </summary>
	public void Setup()
	{
		this.ChangeTankType(this.type);
		this.tankAnim.UpdateTankColor();
		this.Pause(true);
		this.lifes = 1;
		this.shield.Energy = 0;
		this.pwType = PWType.None;
		this._invencible = false;
		this.tankAnim.EndInvencible();
		this.Ready = true;
		this.isNPC = true;
	}
	
	public void AutoDestruct()
	{
		this.Disable();
		this.tankAnim.ExplosionParticle();
		// Sets lifes straight to -1, whereas Die decrements it (1 to 0 after Setup), before
		// reporting the death to GameController.
		this.lifes = -1;
		GameController.Instance.TankDied(this);
	}
	
	public override void Die(TankControl attacker, DeathType deathType)
	{
		// Frees the grid cell the tank occupied so other paths can route through it.
		this.nav.PathController.RemoveWall((int)this.nav.currentGridPos.x, (int)this.nav.currentGridPos.y);
		this.Disable();
		if (deathType == DeathType.Explosion)
		{
			this.tankAnim.ExplosionParticle();
		}
		else if (deathType == DeathType.Hole)
		{
			this.tankAnim.HoleDeathParticle();
		}
		this.lifes--;
		GameController.Instance.TankDied(this);
	}
	
	public override void TakeHit(int power, TankControl attacker)
	{
		base.TakeHit(power, attacker);
		this.nav.Alert();
		AIController.Instance.AlertNearbyTanks(this);
	}
	
	public void OnPlayerDetected(bool detected)
	{
		if (this.status != null)
		{
			this.status.enabled = detected;
		}
	}
	
	public void Alert()
	{
		this.nav.Alert();
	}
	
	public override void Disable()
	{
		base.Disable();
		this.status.enabled = false;
		// Turns off every child collider so the disabled tank no longer blocks casts or contacts.
		foreach (Collider2D collider in base.GetComponentsInChildren<Collider2D>())
		{
			collider.enabled = false;
		}
	}
	
	public override void OnPickItem(PWItem item)
	{
	}
	
	/// <summary>
	/// Fires at the first listed target whose collider is the first thing the cast hits. A
	/// PlayerTank hit counts only when its tank is not an NPC.
	/// </summary>
	protected virtual void CheckShot()
	{
		foreach (ITrackable trackable in AIController.Instance.targetList)
		{
			// Normalizing makes the origin offset in CheckBoxCast a distance in world units.
			Vector3 direction = trackable.GetTr().position - this.physics.Tr.position;
			direction.Normalize();
			RaycastHit2D hit = this.CheckBoxCast(direction);
			if (hit.collider != null)
			{
				if (hit.collider == trackable.GetCollider())
				{
					if (trackable.GetTargetType() != TargetType.PlayerTank)
					{
						this.turret.RequestFire();
						return;
					}
					// For PlayerTank targets the hit collider is expected to sit under a TankControl.
					TankControl tank = hit.collider.GetComponentInParent<TankControl>();
					if (!tank.NPC)
					{
						this.turret.RequestFire();
						return;
					}
				}
			}
		}
	}
	
	protected virtual RaycastHit2D CheckBoxCast(Vector3 direction)
	{
		Vector2 size = Vector2.one * this.shotSize;
		// Origin sits collSize + 0.1 + half the box width along direction: radius 0.5 and shotSize
		// 0.4 put it 0.8 units out, clear of the tank's own collider.
		Vector3 origin = this.physics.Tr.position + direction * (this.collSize + 0.1f + size.x / 2f);
		// Casts up to 35 units, hitting only layers in GameBalance's NPCShotLayer.
		return Physics2D.BoxCast(origin, size, 0f, direction, 35f, this.layerMask.value);
	}
	
	protected bool IsShotable(RaycastHit2D hit)
	{
		// A hit is accepted only if it is not part of an NPC tank and its collider is tagged Tank
		// or Turret.
		TankControl tank = hit.collider.GetComponentInParent<TankControl>();
		if (tank != null && tank.NPC)
		{
			return false;
		}
		string tag = hit.collider.tag;
		return tag.Equals("Tank") || tag.Equals("Turret");
	}
	
	private void StopPursuit()
	{
		this.nav.StopPursuit();
	}
	
	private void OnTargetDied(ITrackable tank)
	{
		if (this.nav.target == tank)
		{
			this.StopPursuit();
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		AIController.OnTargetDied -= this.OnTargetDied;
	}
}
