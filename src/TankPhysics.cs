/*
 * Moves the tank's Rigidbody2D along one axis at a time. TankControl calls Move each frame with
 * the move vector. Move snaps it to the dominant axis, turns the transform so its right vector
 * points that way and flags input; on ice it also builds iceSpeed along that axis from iceCurve.
 * FixedUpdate then eases velocity toward right times speed plus the floor's speedFactor, toward
 * iceSpeed on ice, or toward zero with no input. Trigger callbacks track the current Floor and
 * pass items to the tank, only offline or for the owning client.
 */
using System;
using UnityEngine;

public class TankPhysics : MonoBehaviour {

    /// <summary>
    /// Last facing direction. After Move it is normalized to a unit axis vector, and Turret reads
    /// it for its animator.
    /// </summary>
    public Vector2 _dir;

    private Transform _tr;

    private Rigidbody2D _rigidbody2D;

    private bool _newDestination;
    public float speed;
    public Floor floor;
    public float acc;
    public TankAnimation tankAnim;

    public TankControl tank;
    /// <summary>
    /// Raised only when a different floor is entered but lowered on every floor exit; at zero or
    /// below, floor is cleared.
    /// </summary>
    private int _floorCount = 0;
    [HideInInspector]
    public Collider2D _collider;

    /// <summary>
    /// Set once in Start: true offline or when this client owns the tank, otherwise FixedUpdate
    /// does nothing.
    /// </summary>
    private bool shouldMove;

    public Vector2 iceSpeed;
    /// <summary>
    /// Time input has been held on ice, advanced at 0.7 of real time and fed to iceCurve. It is
    /// reset on reversal, on axis change or near a stop.
    /// </summary>
    public float iceTimer;
    public AnimationCurve iceCurve;
    public float iceDrag;

    void Awake() {
        if(_tr == null) {
            Init();
        }
        // The event is static, so OnDestroy must unsubscribe or the destroyed component would
        // still be called.
        GameController.OnTankDied += OnTankDied;
    }

    void Start() {
        shouldMove = false;
        if (BattleManager.Instance.battleMode != RaceMode.Online) {
            shouldMove = true;
        } else if (tank.photonView.isMine) {
            shouldMove = true;
        }
    }

    private void Init() {
        _tr = transform;
        _dir = _tr.right;
        _newDestination = false;

        _rigidbody2D = GetComponent<Rigidbody2D>();
        _collider = GetComponentInChildren<Collider2D>();
    }


    /// <summary>
    /// Velocity is zeroed in both directions, and the collider follows the flag so a disabled tank
    /// has no collisions or triggers.
    /// </summary>
    public void Toggle(bool toggle) {
        enabled = toggle;
        _rigidbody2D.velocity = Vector3.zero;
        _collider.enabled = toggle;
    }

    void FixedUpdate() {
        if (!shouldMove) return;

        if (_newDestination) {
            if (floor) {
                
                float s = floor.speedFactor;
                if (floor.ice) {
                    // right is an axis vector, so the component-wise product keeps only the
                    // iceSpeed component on the facing axis.
                    Vector2 iSpeed = new Vector2(_tr.right.x * iceSpeed.x, _tr.right.y * iceSpeed.y);
                    // Example: at a 0.02 fixed step and acc 10, each step closes 20% of the gap to
                    // the target velocity.
                    _rigidbody2D.velocity = Vector3.Lerp(_rigidbody2D.velocity, iSpeed, Time.deltaTime * acc);
                } else {
                    _rigidbody2D.velocity = Vector3.Lerp(_rigidbody2D.velocity, _tr.right * (speed + s), Time.deltaTime * acc);
                }
            }
            else {
                _rigidbody2D.velocity = Vector3.Lerp(_rigidbody2D.velocity, _tr.right * speed, Time.deltaTime * acc);
            }
        } else {
            if (floor != null && floor.ice) {
                _rigidbody2D.velocity = Vector3.Lerp(_rigidbody2D.velocity, Vector3.zero, Time.deltaTime * iceDrag);
            } else {
                // Off ice the tank stops quickly: factor 5 removes 10% of the speed per step at a
                // 0.02 step.
                _rigidbody2D.velocity = Vector3.Lerp(_rigidbody2D.velocity, Vector3.zero, Time.deltaTime * 5);
            }

            // Near standstill the ice build-up is dropped, so the next push starts the curve from
            // the beginning.
            if(_rigidbody2D.velocity.magnitude< 0.5f) {
                iceTimer = 0;
                iceSpeed = Vector2.zero;
            }
        }
    }

    private bool side;
   
    public bool Side {
        get {
            return side;
        }
        set {
            if(side != value) {
                iceTimer = 0;
            }
            side = value;
        }
    }

    public void Move(Vector2 axis) {
        // Inputs of magnitude 0.3 or less count as no input and clear _newDestination.
        if (axis.magnitude > 0.3f) {
            if (Mathf.Abs(axis.x) > Mathf.Abs(axis.y)) {
                Side = true;
                if (floor && floor.ice) {
                    // Reversing on ice flips the sign of iceSpeed and restarts the timer instead
                    // of adding to it.
                    if (_dir.x != 0 && Mathf.Sign(_dir.x) != Mathf.Sign(axis.x)) {
                        iceTimer = 0;
                        iceSpeed.x *= -1;
                    } else {
                        float s = speed + floor.speedFactor;
                        iceTimer += Time.deltaTime * 0.7f;
                        float ev = iceCurve.Evaluate(iceTimer);
                        if (!Mathf.Approximately(0, ev)) {
                            iceSpeed.x += ev;
                            // Ice speed on this axis stays within plus or minus speed +
                            // speedFactor.
                            iceSpeed.x = Mathf.Clamp(iceSpeed.x, -s, s);
                        }
                    }
                    iceSpeed.y = Mathf.Lerp(iceSpeed.y, 0, Time.deltaTime * 5);

                } else {
                    _rigidbody2D.velocity = Vector3.right * _rigidbody2D.velocity.x;
                }
                // Doubling before rounding makes weak inputs count: x = 0.3 gives Round(0.6) = 1,
                // while x = 0.9 gives Round(1.8) = 2, which becomes 1 after normalizing.
                _dir.x = Mathf.Round(axis.x * 2f);
                _dir.y = 0f;
            } else {
                Side = false;
                if (floor && floor.ice) {
                    if (_dir.y != 0 && Mathf.Sign(_dir.y) != Mathf.Sign(axis.y)) {
                        iceTimer = 0;
                        iceSpeed.y *= -1;
                    } else {
                        float s = speed + floor.speedFactor;
                        iceTimer += Time.deltaTime * 0.7f;
                        float ev = iceCurve.Evaluate(iceTimer);
                        if (!Mathf.Approximately(0, ev)) {
                            iceSpeed.y += ev;
                            iceSpeed.y = Mathf.Clamp(iceSpeed.y, -s, s);
                        }
                    }
                    
                    iceSpeed.x = Mathf.Lerp(iceSpeed.x, 0, Time.deltaTime * 5);
                } else {
                    _rigidbody2D.velocity = Vector3.up * _rigidbody2D.velocity.y;
                }
                _dir.x = 0f;
                _dir.y = Mathf.Round(axis.y * 2f);
            }
            Direction(_dir);
            _dir.Normalize();
            _newDestination = true;
        }else {
            _newDestination = false;
        }
    }

    public void Direction(Vector2 dir) {
        _dir = dir;
        _dir.x = Mathf.Round(_dir.x);
        _tr.right = _dir;
    }

    public Transform Tr {
        get {
            return _tr;
        }
    }

    public float Radius {
        get {
            CircleCollider2D c = _collider as CircleCollider2D;
            if (c) {
                return c.radius;
            }else {
                BoxCollider2D b = _collider as BoxCollider2D;
                if (b) {
                    return b.size.x / 2;
                }else {
                    return 0;
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (BattleManager.Instance.battleMode != RaceMode.Online || tank.photonView.isMine) {
            if (other.tag.Equals("Floor")) {
                Floor f = other.GetComponent<Floor>();
                if (floor == f) return;
                floor = f;
                _floorCount++;
            }

            if (other.tag.Equals("Item")) {
                PWItem item = other.GetComponent<PWItem>();
                tank.OnPickItem(item);
            }
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (BattleManager.Instance.battleMode != RaceMode.Online || tank.photonView.isMine) {
            if (other.tag.Equals("Floor")) {
                _floorCount--;
                if (_floorCount <= 0) {
                    floor = null;
                }
            }
        }
    }

    void OnTankDied(TankControl p_tank) {
        if (p_tank != tank) return;
        _floorCount = 0;
        floor = null;
    }

    void OnDestroy() {
        GameController.OnTankDied -= OnTankDied;
    }
}
