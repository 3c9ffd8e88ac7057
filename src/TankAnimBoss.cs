/*
 * Plays a boss death in two stages: ExplosionParticle keeps the sprite visible and spawns a
 * pre-explosion effect, then after 3 seconds DelayedExplosion hides the sprite, plays the
 * explosion sound and spawns the usual explosion effect. Each spawned effect's AudioSource is
 * enabled only while sound effects are on.
 */
using UnityEngine;

public class TankAnimBoss : TankAnimation
{
	public GameObject preExplosion;
	
	public override void ExplosionParticle()
	{
		this.PreExplosion();
		this.WaitForSecondsAndDo(3f, this.DelayedExplosion);
	}
	
	private void PreExplosion()
	{
		this._sprite.enabled = true;
		this.tiresFX.enableEmission = false;
		GameObject nextObject = CFX_SpawnSystem.GetNextObject(this.preExplosion, true);
		nextObject.transform.position = base.transform.position;
		nextObject.GetComponent<AudioSource>().enabled = !SoundManager.Instance.isSoundFXDisabled;
	}
	
	public void DelayedExplosion()
	{
		this._sprite.enabled = false;
		SoundManager.Instance.PlaySound(SoundManager.SoundEvents.TankExplosion, 0);
		GameObject nextObject = CFX_SpawnSystem.GetNextObject(this.explosionParticleFX, true);
		nextObject.transform.position = base.transform.position;
		nextObject.GetComponent<AudioSource>().enabled = !SoundManager.Instance.isSoundFXDisabled;
	}
}
