/*
 * An enemy base for campaign mode. It registers with GMCampaign at Start and, instead of finding
 * an owner tank, shows an Attack label after one second. Damage and death stay local: hits send no
 * RPC, and death plays feedback and sound, frees the grid cell and destroys the object without
 * killing a tank or spawning an item.
 */
using UnityEngine;
using System.Collections;

public class NPCStructure : HQStructure
{
    public override void Start()
    {
        base.Start();

        GMCampaign.Instance.AddNPCBase(this);
    }

	/// <summary>
	/// No owner tank is looked up, so tank stays unset and no player colour is applied.
	/// </summary>
	public override IEnumerator WaitInit()
	{
		yield return new WaitForSeconds(1.0f);
		GUIManager.Instance.HUD.SetDialog("Attack", transform, Vector3.up * 0.1f, 3, 8);
	}
		
    public override void TakeHitAttacker(int power, TankControl attacker)
    {
        if (invincible)
            return;

        // Energy is lowered here directly, not through the base classes, so no SyncBaseEnergy RPC
        // goes out.
        energy -= power;
        if (energy <= 0)
        {
            Die();
        }

        _attacker = attacker;
        StatusFeedback();
    }

    public override void Die()
    {
        if (dead)
            return;

        dead = true;
        HandleFeedback();

        GetComponent<Collider2D>().enabled = false;
        status.SetActive(false);
        this.enabled = false;

        if (LevelController.Instance.dictStructures.ContainsKey(id))
        {
            LevelController.Instance.dictStructures.Remove(id);
        }

        PathController.Instance.RemoveWall(x, y);

        SoundManager.Instance.PlaySound(SoundManager.SoundEvents.Capture, 1);
        Destroy(gameObject);
    }
}
