/*
 * Base turret mounted by TankControl.ChangeTankType, whose Init call binds the tank and applies
 * GameBalance settings. Update syncs the animator's type and direction from the tank. Then, for an
 * enabled, locally controlled tank with input, it fires when Fire is pressed and the tank's timer
 * exceeds rate, zeroing that timer. Fire() shoots from the spawn point and broadcasts the shot;
 * Fire(pos, dir) uses the given values and does not broadcast.
 */
using InControl;
using UnityEngine;

public class Turret : MonoBehaviour {
    public Transform _bulletSpawnPoint;
    public float rate;
    public ParticleSystem particle;
    public string prefabName;

    protected TankControl _tank;

    public TankType tanktype;

    protected Animator _animator;

    public virtual void Awake() {
        if (_bulletSpawnPoint == null) {
            // Falls back to a child named BulletSpawnPoint.
            _bulletSpawnPoint = transform.Find("BulletSpawnPoint");
        }
        _animator = GetComponent<Animator>();
    }

    public void Init(TankControl t) {
        _tank = t;

        tanktype = _tank.type;
        GameBalance.Instance.SetupTurret(this, tanktype);
        UpdateTankType();
    }

    public void UpdateTankType() {
        // The enum value divided by 3 becomes the animator float; for example, 2 gives about
        // 0.667.
        float t = (int)tanktype / 3f;
        _animator.SetFloat("type", t);
    }

    public virtual void Update() {
        // Animation updates run before the enabled check, so they continue while the tank is
        // disabled.
        UpdateTankType();
        CheckAnimation(_tank.physics._dir);

        if (!_tank.enabled) return;

        if (_tank.input == null || _tank.input.Type == PlayerInputSetup.InputType.None) {
            return;
        }
        if (!_tank.Controlled) {
            return;
        }
        if(_tank.timer > rate) {
            if (_tank.input.playerInput.Fire) {
                _tank.timer = 0;
                Fire();
            }
        }
    }

    public virtual void Fire(Vector2 pos, Vector2 dir) {
        GameObject go = GameObjectPool.instance.GetPrefab("Common", prefabName, false);
        go.transform.position = pos;
        go.transform.right = dir;

        Bullet bullet = go.GetComponent<Bullet>();
        bullet.Fire(_tank);
        PlaySndFX();

        if (particle) {
            particle.Play(true);
        }
    }

    public virtual void Fire() {
        GameObject go = GameObjectPool.instance.GetPrefab("Common", prefabName, false);
        go.transform.position = _bulletSpawnPoint.position;
        go.transform.rotation = _bulletSpawnPoint.rotation;

        Bullet bullet = go.GetComponent<Bullet>();
        bullet.Fire(_tank);
        PlaySndFX();

        if (particle) {
            particle.Play(true);
        }
        BattleManager.Instance.EvtSender.BroadCastShot(_bulletSpawnPoint.position, _bulletSpawnPoint.right);
    }

    /// <summary>
    /// Same cooldown as Update, but without the input and control checks.
    /// </summary>
    public void RequestFire() {
        if(_tank.timer > rate) {
            _tank.timer = 0;
            Fire();
        }
    }

    public void CheckAnimation(Vector2 dir) {
        _animator.SetInteger("x", Mathf.RoundToInt(dir.x));
        _animator.SetInteger("y", Mathf.RoundToInt(dir.y));
    }

    public virtual void PlaySndFX() {
        // For TankType.Hyper this loads the clip "Fire_Hyper".
        string fx = "Fire_" + tanktype.ToString();
        SoundManager.Instance.PlaySound(AssetsManager.GetAudioClip(fx), .5f);
    }

    public TankControl Tank {
        get {
            return _tank;
        }
        set {
            _tank = value;
        }
    }
}
