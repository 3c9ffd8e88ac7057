/*
 * Shield powerup that absorbs damage. Toggle shows its particles and sets Energy to the one-shot
 * mode's startEnergy or to the balance shield value. TakeHit drains Energy and switches the shield
 * off at zero or below. Update is emptied, so a Powerup press spawns nothing.
 */
using UnityEngine;

public class PWShield : PWActivable {
    int _energy;
    public ParticleSystem particle;

    public PWShield()
    {}
	// Use this for initialization

    protected override void Start()
    {
        base.Start();
        particle.enableEmission = false;
    }
    public override void Toggle(bool enable)
    {
        enabled = enable;

        particle.enableEmission = enable;

        if (GameController.Instance.gameMode == GameMode.OneShotOneKill)
        {
            GMOneShot gm = GameController.Instance.gameModes[4] as GMOneShot;
            Energy = enable ? gm.startEnergy : 0;
        }
        else 
            Energy =  enable ? GameBalance.Instance.shieldEnergy : 0 ;
    }


    protected override void Update ()
    {
    }

    public void TakeHit(int power)
    {
        Energy -= power;
        if (Energy <= 0)
            Toggle(false);
    }

    public int Energy
    {
        get { return _energy; }
        set
        {
            _energy = value;

            if (_tank && LevelController.Instance && PlayerPanelController.Instance)
            {
                // This reads enabled, so Toggle sets enabled before Energy in order for the panel
                // to show the new value.
                PlayerPanelController.Instance.UptateShield(enabled ? _energy : 0, _tank.tankAnim.color);
            }
                
        }
    }
}
