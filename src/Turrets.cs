/*
 * Three Turret variants that fire several pooled bullets per shot. BossTurret fires one bullet
 * and, after delay, a second shifted by offset along the first bullet's up vector. DoubleTurret
 * does the same from two spawn points. TripleTurret fires three bullets from the spawn point,
 * spaced by delay. Only the parameterless Fire broadcasts the shot, and always with the first
 * spawn point's position and direction.
 */
using UnityEngine;
using System.Collections;

public class BossTurret : Turret {
    /// <summary>
    /// Stopped in Awake and played with each burst, so the effect only shows while firing.
    /// </summary>
    public ParticleSystem[] particles;
    public float delay;
    public float offset;

    public override void Awake() {
        base.Awake();
        foreach (ParticleSystem p in particles) {
            p.Stop(true);
        }
    }

    public override void Fire(Vector2 pos, Vector2 dir) {
        CheckAnimation(dir);
        // Sets the animator direction now and defers the burst to the end of the frame.
        StartCoroutine(FireDelayed(pos, dir));
    }

    IEnumerator FireDelayed(Vector2 pos, Vector2 dir) {
        yield return new WaitForEndOfFrame();
        StartCoroutine(FireBurst(pos, dir));
        PlaySndFX();
    }

    public override void Fire() {
        // Unlike Fire(pos, dir), this leaves the animator direction to Update.
        StartCoroutine(FireBurst(_bulletSpawnPoint.position, _bulletSpawnPoint.right));
        PlaySndFX();
        BattleManager.Instance.EvtSender.BroadCastShot(_bulletSpawnPoint.position, _bulletSpawnPoint.right);
    }

    private IEnumerator FireBurst (Vector2 pos, Vector2 dir) {
        GameObject go = GameObjectPool.instance.GetPrefab("Common", prefabName, false);
        go.transform.position = pos;
        go.transform.right = dir;
        go.GetComponent<Bullet>().Fire(_tank);
        
        foreach (ParticleSystem p in particles) {
            p.Play(true);
        }
        
        // If this GameObject is deactivated during the wait, Unity stops the coroutine and the
        // second bullet is never fired.
        yield return new WaitForSeconds(delay);
        GameObject go2 = GameObjectPool.instance.GetPrefab("Common", prefabName, false);
        // Example: dir (1, 0) makes the first bullet's up (0, 1), so offset 0.2 places the second
        // at pos + (0, 0.2); up is read after the delay.
        go2.transform.position = (Vector3)pos + go.transform.up * offset;
        go2.transform.right = dir;
        go2.GetComponent<Bullet>().Fire(_tank);
    }
}

public class DoubleTurret : Turret {
    public Transform _bulletSpawnPoint2;
    public ParticleSystem[] particles;
    public float delay;
    public float offset;

    public override void Awake() {
        base.Awake();
        foreach (ParticleSystem p in particles) {
            p.Stop(true);
        }
    }

    public override void Fire(Vector2 pos, Vector2 dir) {
        CheckAnimation(dir);
        StartCoroutine(FireDelayed(pos, dir));
    }

    IEnumerator FireDelayed(Vector2 pos, Vector2 dir) {
        yield return new WaitForEndOfFrame();

        StartCoroutine(FireBurst(pos, dir));
        // The second spawn point uses its own stored direction, not dir.
        StartCoroutine(FireBurst(_bulletSpawnPoint2.position, _bulletSpawnPoint2.right));
        PlaySndFX();
    }

    public override void Fire() {
        StartCoroutine(FireBurst(_bulletSpawnPoint.position, _bulletSpawnPoint.right));
        StartCoroutine(FireBurst(_bulletSpawnPoint2.position, _bulletSpawnPoint2.right));
        PlaySndFX();

        BattleManager.Instance.EvtSender.BroadCastShot(_bulletSpawnPoint.position, _bulletSpawnPoint.right);
    }

    private IEnumerator FireBurst(Vector2 pos, Vector2 dir) {
        GameObject go = GameObjectPool.instance.GetPrefab("Common", prefabName, false);
        go.transform.position = pos;
        go.transform.right = dir;
        go.GetComponent<Bullet>().Fire(_tank);

        foreach (ParticleSystem p in particles) {
            p.Play(true);
        }

        yield return new WaitForSeconds(delay);
        GameObject go2 = GameObjectPool.instance.GetPrefab("Common", prefabName, false);
        go2.transform.position = (Vector3)pos + go.transform.up * offset;
        go2.transform.right = dir;
        go2.GetComponent<Bullet>().Fire(_tank);
    }
}

public class TripleTurret : Turret {
    public float delay;

    public bool playSnd;
    public override void Fire() {
        // With delay 0.1 the three bullets leave at 0, 0.1 and 0.2 seconds; sound plays only when
        // playSnd is set.
        StartCoroutine(FireBurst(0));
        StartCoroutine(FireBurst(delay));
        StartCoroutine(FireBurst(delay * 2));
        if (playSnd) PlaySndFX();

        if (particle) {
            particle.Play(true);
        }
        BattleManager.Instance.EvtSender.BroadCastShot(_bulletSpawnPoint.position, _bulletSpawnPoint.right);
    }

    public override void Fire(Vector2 pos, Vector2 dir) {
        // base.Fire shoots one bullet at pos and dir and plays the sound; the two follow-ups come
        // from _bulletSpawnPoint instead.
        base.Fire(pos, dir);
        StartCoroutine(FireBurst(delay));
        StartCoroutine(FireBurst(delay * 2));
    }

    IEnumerator FireBurst(float time) {
        yield return new WaitForSeconds(time);
        GameObject go = GameObjectPool.instance.GetPrefab("Common", prefabName, false);
        // Spawn point values are read when each bullet leaves, so later bullets follow the
        // turret's current aim.
        Vector3 p = _bulletSpawnPoint.position;
        Quaternion q = _bulletSpawnPoint.rotation;

        go.transform.position = p;
        go.transform.rotation = q;
        go.GetComponent<Bullet>().Fire(_tank);
    }
}
