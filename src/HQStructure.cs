/*
 * A player's home base with an energy bar. Once all tanks exist and all players are set up, it
 * binds to the tank spawned within 5 units, takes that player's colour and shows a Defend or
 * Attack label. Hits through TakeHitAttacker record the attacker, lower energy and send the damage
 * to other clients, while SyncShot applies hits received from them. On death the owner tank is
 * killed, and a base broken by another tank flies to that attacker's HUD icon before it is
 * destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HQStructure : Structure 
{
	public GameObject status;
	public GameObject filler;
    
	public TankControl tank;  //spawn base
	protected float initialStatus;

	protected TankControl _attacker;
	protected SpriteRenderer sprite;
	protected SpriteRenderer fillerSprite;
	public Color color;
	protected float _hitTime;

    public override void Start()
    {
        base.Start();

        // Energy at start counts as a full bar, so 50 left of 200 shows a quarter.
        initialStatus = energy;

        status = transform.Find("Status").gameObject;
        filler = status.transform.Find("Bkg/Fill").gameObject;
        fillerSprite = filler.GetComponent<SpriteRenderer>();
        sprite = GetComponent<SpriteRenderer>();
        
        StatusFeedback();

        SetupLayer();

		StartCoroutine(WaitInit());
    }

	public virtual IEnumerator WaitInit()
	{
		List<TankControl> tanks = GameController.Instance.tankList;

		// Polls once per frame until every player has a tank and is set up, so the owner search
		// sees all spawns.
		while (GameController.Instance.tankList.Count != BattleManager.Instance.playerList.Count)
			yield return 0;

		while (! BattleManager.Instance.AllPlayersSetup())
			yield return 0;

		// The first tank in the list within 5 units is taken as the owner.
		tank = tanks.Find(
			(TankControl obj) => 
			{
				float d = Vector3.Distance(obj.physics.Tr.position, transform.position);
				return (d < 5);
			}
		);

		// A base with no tank nearby has no player and is shut down through Die.
		if (tank == null)
		{
			Die();
			yield break;
		}
		//set color
		Player player = BattleManager.Instance.GetPlayer(tank);
		color = player.color.ConvertTankColor();
		sprite.color = color;

		if (BattleManager.Instance.myParticipantId == player.photonPlayer.ID)
		{
			GUIManager.Instance.HUD.SetDialog("Defend", transform, Vector3.up * 0.1f, 3, 3);
		}
		else
		{
			GUIManager.Instance.HUD.SetDialog("Attack", transform, Vector3.up * 0.1f, 3, 3);
		}
	}

	public override void Die ()
	{
		if (dead)
			return;

		dead = true;
		HandleFeedback();
		SyncDie();

		GetComponent<Collider2D>().enabled = false;
		status.SetActive(false);
		this.enabled = false;

		if (LevelController.Instance.dictStructures.ContainsKey(id))
		{
			LevelController.Instance.dictStructures.Remove(id);
		}

		PathController.Instance.RemoveWall(x, y);

		SoundManager.Instance.PlaySound(SoundManager.SoundEvents.Capture, 1);

		if (tank)
		{
            PlayerPanelController.Instance.OnDied(tank.tankAnim.color);

            tank.lifes = 0;
			tank.Die(null, DeathType.Explosion);

            //destroy from base icon
            if (tank != _attacker && _attacker != null)
            {
                // When another tank broke the base, it flies to that attacker's HUD icon over 0.7
                // seconds and is credited to them before being destroyed; a base with no attacker,
                // or one broken by its own owner, is destroyed at once.
                Transform hudIcon = PlayerPanelController.Instance.GetHudPos(_attacker.tankAnim.color);

                transform.DOMove(hudIcon.position, 0.7f).SetAutoKill(true).OnComplete(
                    delegate {
                        PlayerPanelController.Instance.AddBase(this, _attacker.tankAnim.color);
                        Destroy(gameObject);
                    });
            }
            else
            {
                Destroy(gameObject);
            }
		}
	}
		
	/// <summary>
	/// Applies a hit received from another client without sending SyncBaseEnergy again, so hits are
	/// not echoed back.
	/// </summary>
	public void SyncShot(int power, TankControl attacker)
	{
		_attacker = attacker;
		base.TakeHitAttacker(power, attacker);
		StatusFeedback();
	}

    public override void TakeHitAttacker(int power, TankControl attacker)
    {
		// Set before the base call, because that call may run Die, which reads _attacker.
		_attacker = attacker;
		base.TakeHitAttacker(power, attacker);
		StatusFeedback();

		if (!PhotonNetwork.inRoom)
			return;
		LevelController.Instance.photonView.RPC("SyncBaseEnergy", PhotonTargets.Others, (short)id, (short)power);
    }

	public void StatusFeedback()
	{
		status.SetActive(true);

		float pc = energy / initialStatus;

		filler.transform.SetScaleX(pc);
		// Every hit shows the bar for one second, after which Update hides it.
		_hitTime = Time.time;
	}

	void Update()
	{
		if (_hitTime + 1 < Time.time)
		{
			status.SetActive(false);
		}
	}

	public override void SetupLayer()
	{
        base.SetupLayer();

        if (fillerSprite)
        {
            fillerSprite.sortingOrder = sprite.sortingOrder + 2;
            SpriteRenderer bkg = status.transform.Find("Bkg").GetComponent<SpriteRenderer>();
            bkg.sortingOrder = sprite.sortingOrder + 1;
        }
	}
}
