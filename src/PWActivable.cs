/*
 * Powerup that places objects. While it is enabled and its tank is locally controlled, each
 * Powerup press spawns the prefab at the tank's position, with turrets snapped to whole units. The
 * spawn is mirrored to other clients through the SpawnDefense RPC. Toggle refills the stock to
 * amount and updates the player panel, and Spawn counts down and calls Disable when the stock runs
 * out. Spawned mines are armed for the owner, and turrets record their creator.
 */
using UnityEngine;
using InControl;

public class PWActivable : MonoBehaviour
{
    public PWType type;
    public TankControl _tank;

    public int amount;
    int _currentAmount;

    public GameObject prefab;

    public PWActivable()
    {
        
    }
	// Use this for initialization
    protected virtual void Awake()
    {
        
    }

    protected virtual void Start()
    {
        
        Toggle(false);
    }

    public virtual void Toggle(bool enable)
    {
		enabled = enable;

        // The stock is refilled on every toggle, including when switching off.
        _currentAmount = amount;

        if (_tank && PlayerPanelController.Instance)
        {
            PlayerPanelController.Instance.UptatePowerup(enable ? type : PWType.None, _tank.tankAnim.color);    
        }

        if (enable && TouchManager.ControlsEnabled)
        {
            if (type == PWType.Mine || type == PWType.Turret)
            {
                // Mine and turret swap the touch buttons only for the tank the local player
                // controls.
                if(_tank.Controlled)
                    MobileInput.Instance.TogglePWTouchBts();
            }
        }
    }


	// Update is called once per frame
	protected virtual void Update ()
	{
	    if (_tank == null)
	    {
            Debug.LogWarning("Should have disabled it before...");
	        enabled = false;
	        return;
	    }

        if(!_tank.Controlled)
            return;

	    if (_tank.input== null || _tank.input.playerInput == null)
            return;

        if (_tank.Controlled && _tank.input.playerInput.Powerup.WasPressed)
        {
            Vector2 pos = transform.position;
            //round to the closest pos
            if (type == PWType.Turret)
            {
                // Example: (2.6, -1.4) becomes (3, -1).
                pos.x = Mathf.RoundToInt(pos.x);
                pos.y = Mathf.RoundToInt(pos.y);
            }
            Spawn(pos);

            if (PhotonNetwork.inRoom)
            {
                _tank.photonView.RPC("SpawnDefense", PhotonTargets.Others, pos, (short) type);
            }
           
        }
	}

    public void Spawn(Vector3 pos)
    {
        // Example: with amount 3, the third spawn drops _currentAmount to 0 and Disable switches
        // the powerup off.
        _currentAmount--;
      
        var go = (GameObject)Instantiate(prefab, pos, Quaternion.identity);

        go.transform.parent = LevelController.Instance.ctr;

        Mine mine = go.GetComponent<Mine>();
        if (mine)
        {
            mine.Fire(_tank);
        }

        TurretDefense turret = go.GetComponent<TurretDefense>();
        if (turret)
        {
            turret.tankCreator = _tank;
        }

        if (_currentAmount <= 0)
        {
            Disable();
        }

    }
    protected void Disable()
    {
       enabled = false;

       PlayerPanelController.Instance.UptatePowerup(PWType.None, _tank.tankAnim.color);

        if (TouchManager.ControlsEnabled)
        {
            if (type == PWType.Mine || type == PWType.Turret)
            {
                MobileInput.Instance.ToggleNormalTouchBts();
            }
        }
    }
}
