/*
 * Visual and sound layer for a tank. Awake caches the sprite, shadow, tire particles, Animator and
 * engine AudioSource from fixed child names, so each must exist. Start sets the animator's type
 * value, syncs the animation and starts the engine sound. UpdateAnim reads the physics rigidbody's
 * speed to set animator speed, tire emission and engine volume and pitch. The other public methods
 * switch visibility, alpha and animator layer-1 states for spawn, invincibility, holes, boosting
 * and death.
 */
using System.Collections;
using UnityEngine;

public class TankAnimation : MonoBehaviour
{
	public TankPhysics physics;
	
	public TankControl tank;
	
	protected Transform _tr;
	
	protected SpriteRenderer _sprite;
	
	protected SpriteRenderer _spriteShadow;
	
	public TankColor color;
	
	protected ParticleSystem tiresFX;
	
	protected Animator _animator;
	
	protected AudioSource engineSource;
	
	public GameObject explosionParticleFX;
	
	public GameObject rebornFX;
	
	public GameObject holeParticleFX;
	
	private void Awake()
	{
		this._tr = base.transform;
		this._sprite = base.GetComponent<SpriteRenderer>();
		this._spriteShadow = base.transform.Find("shadowSquare").GetComponent<SpriteRenderer>();
		this.tiresFX = base.transform.FindChild("Tires FX").gameObject.GetComponent<ParticleSystem>();
		this._animator = base.GetComponent<Animator>();
		this.engineSource = base.transform.Find("Engine FX").GetComponent<AudioSource>();
	}
	
	private void Start()
	{
		this.UpdateTankType();
		this.UpdateAnim();
		this.PlayEngineSound();
	}
	
	public void UpdateTankType()
	{
		// Type is divided by 3 to give the animator a blend value; type 2 gives about 0.67.
		this._animator.SetFloat("type", (float)this.tank.type / 3f);
	}
	
	public void UpdateTankColor()
	{
		this._sprite.color = this.color.ConvertTankColor();
	}
	
	public void UpdateAnim()
	{
		// Speed is binary: above 0.2 units per second the animator runs at full rate, otherwise it
		// freezes.
		float speed = this.physics.GetComponent<Rigidbody2D>().velocity.magnitude > 0.2f ? 1 : 0;
		this.CheckAnimation(speed);
		this.CheckSound();
		this.tiresFX.enableEmission = (speed > 0f);
	}
	
	private void CheckAnimation(float speed)
	{
		// Counter-rotates the animator object so the sprite stays upright while the physics
		// transform turns; facing goes to the animator as the rounded x and y of the physics
		// transform's right vector instead.
		this._animator.transform.localEulerAngles = -this.physics.Tr.localEulerAngles;
		this._animator.SetInteger("y", Mathf.RoundToInt(this.physics.Tr.right.y));
		this._animator.SetInteger("x", Mathf.RoundToInt(this.physics.Tr.right.x));
		// When moving horizontally while this transform's right still rounds to +x, it is turned
		// 180° about y.
		if (this.physics._dir.x != 0f && Mathf.Round(this._tr.right.x) > 0f)
		{
			this._tr.localEulerAngles = Vector3.up * -180f;
		}
		// Speed is left alone while layer 1 plays Reborn, so the invincibility animation keeps
		// running on a stopped tank.
		if (!this._animator.GetCurrentAnimatorStateInfo(1).IsName("Color.Reborn"))
		{
			this._animator.speed = speed;
		}
	}
	
	public void Disable()
	{
		this._sprite.enabled = false;
		this.tiresFX.enableEmission = false;
		this.engineSource.Stop();
		this._spriteShadow.enabled = false;
	}
	
	public void Stop()
	{
		this.tiresFX.enableEmission = false;
		this.engineSource.Stop();
		// Speed 1 keeps the animator running after the tank stops, as used before the hole effect.
		this.CheckAnimation(1f);
	}
	
	public void Prepare()
	{
		this._sprite.enabled = true;
		this.tiresFX.enableEmission = true;
		this._spriteShadow.enabled = true;
		this.OpaqueCar();
	}
	
	public virtual void ExplosionParticle()
	{
		this._sprite.enabled = false;
		this.tiresFX.enableEmission = false;
		SoundManager.Instance.PlaySound(SoundManager.SoundEvents.TankExplosion, 0);
		GameObject nextObject = CFX_SpawnSystem.GetNextObject(this.explosionParticleFX, true);
		nextObject.transform.position = base.transform.position;
		nextObject.GetComponent<AudioSource>().enabled = !SoundManager.Instance.isSoundFXDisabled;
	}
	
	public void HoleDeathParticle()
	{
		this.Stop();
		GameObject nextObject = CFX_SpawnSystem.GetNextObject(this.holeParticleFX, true);
		nextObject.transform.position = base.transform.position;
	}
	
	public void EndRace()
	{
		this.TransparencyCar();
	}
	
	public void TransparencyCar()
	{
		Color color = this._sprite.color;
		color.a = 0.5f;
		this._sprite.color = color;
	}
	
	public void OpaqueCar()
	{
		Color color = this._sprite.color;
		color.a = 1f;
		this._sprite.color = color;
	}
	
	/// <summary>
	/// Coroutine that starts the invincible animation and spawns the reborn effect, then waits 0.5
	/// s before ending.
	/// </summary>
	public IEnumerator SpawnAnim()
	{
		this.StartInvencible();
		GameObject go = CFX_SpawnSystem.GetNextObject(this.rebornFX, true);
		go.transform.position = base.transform.position;
		go.GetComponent<AudioSource>().enabled = !SoundManager.Instance.isSoundFXDisabled;
		yield return new WaitForSeconds(0.5f);
	}
	
	public void RebornTank()
	{
		this._sprite.enabled = true;
		this._spriteShadow.enabled = true;
		this.tiresFX.enableEmission = true;
		this.PlayEngineSound();
		this.StartInvencible();
		SoundManager.Instance.PlaySound(SoundManager.SoundEvents.TankSpawn, 0);
	}
	
	public void StartInvencible()
	{
		this._animator.speed = 1f;
		this._animator.Play("Reborn", 1);
	}
	
	public void EndInvencible()
	{
		this._animator.Play("New State", 1);
		// Reapplies the tank colour once layer 1 has left Reborn.
		this._sprite.color = this.color.ConvertTankColor();
	}
	
	public void HoleAnim()
	{
		this._animator.Play("Hole", 1);
		SoundManager.Instance.PlaySound(SoundManager.SoundEvents.Hole, 1);
	}
	
	public void RestartMove()
	{
		this._animator.Play("Left Tree");
	}
	
	public void Boost()
	{
		this.tiresFX.enableEmission = false;
	}
	
	public void EndBoost()
	{
		this.tiresFX.enableEmission = true;
	}
	
	private void CheckSound()
	{
		if (SoundManager.Instance.isSoundFXDisabled)
		{
			return;
		}
		// Pitch is the ratio of speed to physics.speed times 2.2, clamped to 0.3–2.7: half speed
		// gives 1.1, a stopped tank 0.3. Volume is 0.5 above 0.2 units per second and 0 below.
		float speedRatio = this.physics.GetComponent<Rigidbody2D>().velocity.magnitude / this.physics.speed;
		this.engineSource.volume = this.physics.GetComponent<Rigidbody2D>().velocity.magnitude > 0.2 ? 0.5f : 0f;
		this.engineSource.pitch = Mathf.Clamp(speedRatio * 2.2f, 0.3f, 2.7f);
	}
	
	private void PlayEngineSound()
	{
		if (!SoundManager.Instance.isSoundFXDisabled)
		{
			this.engineSource.enabled = true;
			this.engineSource.Play();
			this.CheckSound();
		}
	}
	
	public void SetupLayer()
	{
		// Order rises by two per unit below y = 0 so the shadow can sit one step behind its
		// sprite: y = -3.4 gives sprite 6, shadow 5.
		int order = Mathf.Abs(Mathf.RoundToInt(base.transform.position.y)) * 2;
		this._sprite.sortingOrder = order;
		this._spriteShadow.sortingOrder = order - 1;
	}
}
