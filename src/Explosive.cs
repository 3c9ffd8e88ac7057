/*
 * A destructible block that sends a blast along both axes when it dies. For each axis it box-casts
 * tiles units out in both directions and schedules hits on structures and tanks, delayed by 0.2
 * seconds per unit of distance. It then plays a spreading effect tile by tile. An invincible
 * structure in a ray stops the hits beyond it on that ray and cuts the effect short on that side.
 */
using System.Collections;
using UnityEngine;

public class Explosive : Structure 
{
	public const int TILESIZE = 1;
	public int tiles;
	public int power;

	public GameObject propagateFX;

	Vector3 origin;


	#region implemented abstract members of Structure
	public override void TakeHit (int power)
	{
		base.TakeHit (power);
	}


	public override void Die ()
	{
		if (dead)
			return;

		dead = true;

		//code to handle the individual tiles explosion

		Explode(Vector3.right, 1);
		Explode(Vector3.up, 1);

		HandleFeedback();

		// The collider and sprite go at once, so nothing else hits the remains, while the object
		// lives one more second for the effect coroutine started on it.
		GetComponent<Collider2D>().enabled = false;
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		sr.enabled = false;

		SyncDie();
		
		if (LevelController.Instance.dictStructures.ContainsKey(id))
		{
			LevelController.Instance.dictStructures.Remove(id);
		}
		PathController.Instance.RemoveWall(x, y);

		HandleItem();

		this.WaitForSecondsAndDo(1.0f, () => GameObject.Destroy(gameObject));

	}
	#endregion

	void Explode(Vector3 dir, float multiplier)
	{
		// CheckRay and ExplosionFx both read origin, so it is set before either runs.
		origin = transform.position;

		// Two opposite rays, each tiles times multiplier long: with tiles 3 the blast reaches 3
		// units each way.
		Vector2 dir1 = dir * (tiles * multiplier);
		Vector2 dir2 =- dir * (tiles * multiplier);

		int blockedAt = CheckRay(dir1);
		int blockedAt2 = CheckRay(dir2);

		StartCoroutine(ExplosionFx(dir, multiplier, blockedAt, blockedAt2));
	}

	int CheckRay(Vector2 direction)
	{
		int blockedAt = -1;
		int c = 0;
		RaycastHit2D[] hits = Physics2D.BoxCastAll(origin, Vector2.one *0.1f, 0, direction, direction.magnitude);

		foreach (RaycastHit2D ray in hits) 
		{
			float dist = Vector2.Distance(transform.position, ray.point);
			float n = dist / TILESIZE;

			// Uses 0.2 seconds per unit of distance, matching the 0.2-second step in ExplosionFx,
			// so a hit 2 units away lands after 0.4 seconds.
			n *= 0.2f;

			Structure s = ray.collider.GetComponent<Structure>();
			if (s && s != this)
			{
				this.WaitForSecondsAndDo(n, s.TakeHit, power);

				// blockedAt becomes the number of structures hit before the invincible one, and
				// hits beyond it on this ray are not applied.
				if (s.invincible)
				{
					blockedAt = c;
					break;
				}
				++c;
			}

			TankControl tank = ray.collider.GetComponentInParent<TankControl>();

			if (tank)
			{
				// Tanks are damaged on every client when battleMode is nonzero, and otherwise only
				// by the client that owns the tank.
				if (BattleManager.Instance.battleMode != 0 || tank.photonView.isMine)
					this.WaitForSecondsAndDo(n, tank.TakeHit, power);
			}
		}

		return blockedAt;
	}

	IEnumerator ExplosionFx(Vector3 dir, float multiplier, int blockedAt, int blockedAt2)
	{
		Vector3 pos = origin + dir * multiplier;
		Vector3 pos2 = origin - dir * multiplier;

		for (int i = 0; i < tiles; ++i)
		{
			yield return new WaitForSeconds(0.2f);

			// A value of -1 means the ray is unblocked; with blockedAt 1 the effect shows on the
			// first tile only.
			if (i < blockedAt || blockedAt == -1)
			{
				GameObject go = CFX_SpawnSystem.GetNextObject(propagateFX, true);
				go.transform.position = pos;
			}

			if (i < blockedAt2 || blockedAt2 == -1)
			{
				GameObject go = CFX_SpawnSystem.GetNextObject(propagateFX, true);
				go.transform.position = pos2;
			}

			pos += dir * multiplier;
			pos2 -= dir * multiplier;
		}
	}
}
