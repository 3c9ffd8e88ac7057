/*
 * Pickup that appears on the field. Spawn fades its sprite to transparent over three 0.2 s tween
 * loops, and FinishBorn then restores the color, enables the collider and later ends
 * invincibility. Pick applies the item to a tank (a tank type change, an activable powerup or
 * health) and removes it. A hit after invincibility has ended destroys it with effects. Both
 * removals drop the item from LevelController.dictItems and, in a Photon room, send DestroyItem to
 * the other clients.
 */
using UnityEngine;

using DG.Tweening;

public class PWItem : BaseSpawnable {
    SpriteRenderer sprite;
    Color oldColor;

    public PWItem()
    { }
    public GameObject fxParticle;

	// Use this for initialization
	public override  void Start ()
	{
	    // The sprite must be found before base.Start, because base.Start calls Spawn, which reads
	    // sprite.color.
	    sprite = GetComponentInChildren<SpriteRenderer>();
        base.Start();
	}

    public override void Spawn()
    {
        oldColor = sprite.color;
        var endColor = oldColor;
        endColor.a = 0;
        sprite.DOColor(endColor, 0.2f)
            .SetLoops(3).OnComplete(FinishBorn);
    }

    /// <summary>
    /// Unlike the base version, this also puts back oldColor, since the fade loop leaves the sprite
    /// transparent.
    /// </summary>
    public override void FinishBorn()
    {
        GetComponent<Collider2D>().enabled = true;
        sprite.color = oldColor;
        this.WaitForSecondsAndDo(.5f, ToggleInvencible);
    }
    public void Pick(TankControl tank)
    {
        switch (type)
        {
            case PWType.Tank_Hyper:
            case PWType.Tank_Overload:
            case PWType.Tank_Thunder:
            case PWType.Tank_Double:
                // The owning client, or any client when offline, applies the change locally; in a
                // room, the RPC applies it on the other clients.
                if (tank.photonView.isMine || !PhotonNetwork.inRoom)
                {
                    tank.ChangeTankType(type);
                }
                if (PhotonNetwork.inRoom)
                {
                    tank.photonView.RPC("ChangeTankType", PhotonTargets.Others, (int)type);
                }
                break;
            case PWType.Mine:
            case PWType.Shield:
            case PWType.Turret:
                if (tank.photonView.isMine || !PhotonNetwork.inRoom)
                {
                    tank.sync.ActivatePW((int)type);
                }
                if (PhotonNetwork.inRoom)
                {
                    tank.photonView.RPC("ActivatePW", PhotonTargets.Others, (int)type);
                }
               
                break;
            case PWType.Health:
                // Adds 5, then clamps to the maximum for the tank's type. Example: energy 8 with a
                // maximum of 10 becomes 10.
                tank.Energy += 5;
                tank.Energy = Mathf.Clamp(tank.Energy, 0, GameBalance.Instance.GetMaxEnergy(tank.type));
                break;
        }
        PlayerPanelController.Instance.UptatePowerup(type, tank.tankAnim.color);
        SoundManager.Instance.PlaySound(SoundManager.SoundEvents.PowerupPicked);
        Die(false);
        // id is still readable here because Destroy only takes effect at the end of the frame.
        SyncDie(false);

    }
    public override void TakeHit(int power)
    {
        if (invincible)
            return;

        Die(true);
        SyncDie(true);
    }
    public void Die(bool feedback)
    {
        Destroy(gameObject);
        LevelController.Instance.dictItems.Remove(id);
        if (feedback)
        {
            HandleFeedback();
        }
    }

    protected virtual void SyncDie(bool feedback)
    {
        if (!PhotonNetwork.inRoom)
            return;


        var view = LevelController.Instance.photonView;
        view.RPC("DestroyItem", PhotonTargets.Others, (short)id, feedback);
    }
    void HandleFeedback()
    {
        if (fxParticle)
        {
            GameObject go = CFX_SpawnSystem.GetNextObject(fxParticle, true);
            go.transform.position = transform.position;
        }

        SoundManager.Instance.PlaySound(SoundManager.SoundEvents.PowerupDestroyed);
    }

    new public string  GetName()
    {
        return name;
    }
}
