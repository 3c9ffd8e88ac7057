/*
 * Runs a player tank's life cycle. Awake gathers the Photon view, sync, shield and network
 * rigidbody. Setup binds input, forces the Hyper type, resets lives, shield and powerup, starts a
 * spawn invincibility window, and only then sets Ready. Update feeds the move vector into
 * TankPhysics.Move and advances timer, which Turret uses as its fire cooldown. TakeHit sends
 * damage to an enabled shield or to Energy; at zero or below, the controlling copy calls Die,
 * which spends a life and either runs Reborn or unregisters from AIController.
 */
using InControl;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TankControl : MonoBehaviour, ITrackable {
    /// <summary>
    /// Remaining lives. Dead reads true at zero or below, and CheckRespawn respawns only while at
    /// least one is left after Die decrements it.
    /// </summary>
    public int lifes;
    public int _energy;

    public TankType type;
    public PWType pwType;
    public TankPhysics physics;

    public TankAnimation tankAnim;
    protected NetworkRigidbody networkRigidbody;

    public int playerNum;
    public PlayerInputSetup input;
    public string inputDev;

    [HideInInspector]
    public Turret turret;
    public PWActivable powerup;

    public PWShield shield;

    /// <summary>
    /// Seconds since the last shot. Update adds Time.deltaTime and Turret zeroes it on each shot,
    /// so it acts as the fire cooldown.
    /// </summary>
    public float timer;
    /// <summary>
    /// While true, TakeHit returns before touching shield, energy or the network, and Trackable
    /// reports false.
    /// </summary>
    protected bool _invencible;

    protected bool _ready;
    [HideInInspector]
    public TankSync sync;
    [HideInInspector]
    public PhotonView photonView;

    protected bool isNPC;

    protected virtual void Awake() {
        photonView = PhotonView.Get(this);
        sync = GetComponent<TankSync>();
        shield = GetComponentInChildren<PWShield>();
        networkRigidbody = GetComponent<NetworkRigidbody>();

        shield._tank = this;
        Ready = false;
    }

    protected virtual void Start() {
        Register();
    }

    public IEnumerator SetupWait(Player p) {
        yield return new WaitForEndOfFrame();
        Setup(p);
    }

    public virtual void Setup(Player player) {
        // Without input, or with InputType.None, the tank keeps its previous input and gets no
        // "YOU" label, but the rest of Setup still runs.
        if (player.Input != null && player.Input.Type != PlayerInputSetup.InputType.None) {
            input = player.Input;
            if (input.playerInput.Device != null) {
                inputDev = input.playerInput.Device.Name;
            }

                        
            if (BattleManager.Instance.battleMode == RaceMode.Online) {
                GUIManager.Instance.HUD.SetDialog("YOU", physics.Tr, Vector3.up * .1f, 3f, 0f);
            }
        }

        // Every tank starts as Hyper whatever the player, and ChangeTankType below mounts the
        // matching turret.
        type = TankType.Hyper;

        tankAnim.color = player.color;
        tankAnim.UpdateTankColor();

        ChangeTankType(type);
        Pause(false);

        lifes = GameBalance.Instance.startLife;
        shield.Energy = (0);
        pwType = PWType.None;

        // Spawn protection: the delegate passed to MonoEx with invencibleTime clears the flag and
        // ends the effect.
        _invencible = true;
        tankAnim.StartInvencible();
        MonoEx.WaitForSecondsAndDo(this, GameBalance.Instance.invencibleTime, delegate()
        {
            _invencible = false;
            tankAnim.EndInvencible();
        });

        PlayerPanelController.Instance.UptateName(player.photonPlayer.name, tankAnim.color);
        PlayerPanelController.Instance.UptateRank(player.rank, tankAnim.color);
        PlayerPanelController.Instance.UptateLife(lifes, tankAnim.color);
        PlayerPanelController.Instance.UptateTooltip(true, tankAnim.color);
        PlayerPanelController.Instance.UptatePowerup(pwType, tankAnim.color);
        Ready = true;
        
    }

    protected virtual void Update() {
        CheckInput();

        tankAnim.UpdateAnim();
        timer += Time.deltaTime;

        tankAnim.SetupLayer();
    }

    protected virtual void CheckInput() {
        // Tanks without local input never call Move, so physics keeps the _newDestination value it
        // last had.
        if (input == null || input.Type == PlayerInputSetup.InputType.None) {
            return;
        }

        Vector2 move = input.playerInput.Move.Vector;
        physics.Move(move);
    }

    public void TakeHit(int power) {
        TakeHit(power, null);
    }

    public virtual void TakeHit(int power, TankControl attacker) {
        if (_invencible) return;

        // An enabled shield takes the whole hit through shield.TakeHit, and Energy is left
        // unchanged here.
        if (shield && shield.enabled) {
            shield.TakeHit(power);
        } else {
            // Energy is not clamped: with Energy 3 and power 5 it becomes -2, which still counts
            // as dead below.
            Energy = Energy - power;
            if (_energy <= 0) {
                // Only the owner, a scene-owned view or an NPC decides death; other copies wait
                // for the Die RPC handled by TankSync.
                if (NPC || photonView.isMine || photonView.isSceneView) {
                    Die(attacker, DeathType.Explosion);
                }
            }
        }

        if (photonView && photonView.isMine) {
            // Sent after every non-invincible hit, whether or not a shield took it; the short
            // casts match the parameters of TankSync.UpdateLife.
            photonView.RPC("UpdateLife", PhotonTargets.Others, (short)lifes, (short)_energy, (short)shield.Energy);
        }
    }

    public virtual void Die(TankControl attacker, DeathType deathType) {
        Disable();
        if (deathType == DeathType.Explosion) {
            tankAnim.ExplosionParticle();
        } else if (deathType == DeathType.Hole) {
            tankAnim.HoleDeathParticle();
        }

        // Example: with one life left this gives 0, so CheckRespawn unregisters the tank instead
        // of starting Reborn.
        lifes--;
        PlayerPanelController.Instance.UptateLife(lifes, tankAnim.color);

        CheckRespawn();

        BattleManager.Instance.GetPlayer(this).deaths++;

        if (photonView && photonView.isMine) {
            // -1 stands for no attacker, and TankSync.Die turns it back into null.
            int attackerId = attacker != null ? BattleManager.Instance.GetPlayer(attacker).photonPlayer.ID : -1;
            photonView.RPC("Die", PhotonTargets.Others, attackerId, (short)deathType);
        }

        if (attacker && !attacker.NPC) {
            BattleManager.Instance.GetPlayer(attacker).kills++;
        }
        GameController.Instance.TankDied(this);
    }

    #region Respawn
    private void CheckRespawn() {
        if (lifes >= 1) {
            StartCoroutine(Reborn());
        } else {
            Unregister();
        }
    }

    /// <summary>
    /// Waits one second, turns on invincibility, moves to a respawn point and refills Energy for
    /// the current type. It then waits for the whole spawn animation before re-enabling control and
    /// physics, and invincibility ends invencibleTime seconds after that.
    /// </summary>
    private IEnumerator Reborn() {
        yield return new WaitForSeconds(1f);
        _invencible = true;
        tankAnim.StartInvencible();

        Transform spawnPoint = LevelController.Instance.GetRebornSpawnPoint(this);
        physics.Tr.position = spawnPoint.position;
        physics.Tr.rotation = spawnPoint.rotation;

        Energy = GameBalance.Instance.GetMaxEnergy(type);

        yield return StartCoroutine(tankAnim.SpawnAnim());

        enabled = true;
        physics.Toggle(true);
        tankAnim.RebornTank();

        GameController.Instance.TankRespawn(this);

        yield return new WaitForSeconds(GameBalance.Instance.invencibleTime);
        tankAnim.EndInvencible();
        _invencible = false;
    }

    public virtual void Disable() {
        enabled = false;
        physics.Toggle(false);
        tankAnim.Disable();
        shield.Toggle(false);
    }

    public void Stop() {
        enabled = false;
        physics.Toggle(false);
        if (powerup) {
            powerup.Toggle(false);
        }
        tankAnim.Stop();
        networkRigidbody.enabled = false;
    }

    /// <summary>
    /// The argument goes straight to enabled, so Pause(false) disables this component; the same
    /// value is handed with .1f to MonoEx for physics.Toggle.
    /// </summary>
    public void Pause(bool pause) {
        enabled = pause;
        MonoEx.WaitForSecondsAndDo(this, .1f, physics.Toggle, enabled);
    }
    #endregion

    /// <summary>
    /// Casts the powerup enum directly to TankType, so a PWType maps to the tank type with the same
    /// numeric value.
    /// </summary>
    public void ChangeTankType(PWType pwType) {
        ChangeTankType((TankType)pwType);
    }

    public void ChangeTankType(TankType tankType) {
        // The old turret is pooled under the name of the current type, which must happen before
        // type is overwritten below.
        if (turret != null) {
            GameObjectPool.instance.PoolObject("Tanks", turret.gameObject, TagLayerEnum.ConvertTankName(type));
        }

        GameObject temp = GameObjectPool.instance.GetPrefab("Tanks", TagLayerEnum.ConvertTankName(tankType), false);
        temp.transform.parent = physics.Tr;
        temp.transform.localPosition = Vector3.zero;
        temp.transform.localRotation = Quaternion.identity;

        // type is set before turret.Init because Init copies _tank.type into the turret.
        type = tankType;
        turret = temp.GetComponent<Turret>();
        turret.Init(this);
        GameBalance.Instance.SetupTank(this);

        tankAnim.UpdateTankType();

        GameController.Instance.TankChangedType(this);
    }


    public bool Dead { get { return lifes <= 0; } }


    public bool Controlled {
        get {
            return photonView != null && (photonView.isSceneView || photonView.isMine);
        }
    }

    public bool NPC { get { return isNPC; } }

    public int Energy {
        get {
            return _energy;
        }
        set {
            _energy = value;
            PlayerPanelController.Instance.UptateEnergy(_energy, tankAnim.color);
        }
    }

    public bool Ready {
        get {
            return _ready;
        }
        set {
            _ready = value;
        }
    }

    public Flag Flag { get; set; }

    /// <summary>
    /// TankPhysics calls this from its trigger for objects tagged Item; this default passes the
    /// tank to pwItem.Pick.
    /// </summary>
    public virtual void OnPickItem(PWItem pwItem) {
        pwItem.Pick(this);
    }

    public bool Invencible {
        get {
            return _invencible;
        }
    }

    #region ITrackable
    public bool Trackable() {
        return !Invencible;
    }

    public Transform GetTr() {
        return physics.Tr;
    }

    public void Register() {
        AIController.Instance.AddTarget(this);
    }

    public void Unregister() {
        AIController.Instance.RemoveTarget(this);
    }

    protected virtual void OnDestroy() {
        Unregister();
    }

    public TargetType GetTargetType() {
        return TargetType.PlayerTank;
    }

    public Collider2D GetCollider() {
        return physics._collider;
    }

    #endregion

}
