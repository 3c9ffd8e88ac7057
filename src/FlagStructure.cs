/*
 * A flag base for capture the flag. Three seconds after Start it takes GameController's tank list,
 * makes a tank within 4 units its owner and tints itself in that tank's colour. Each frame, while
 * the owner carries a flag and is controlled on this client or is a scene object, coming within
 * dominationDistance delivers the flag to GMCaptureFlag, and the owning client tells the others by
 * RPC.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlagStructure : Structure 
{
    public TankControl currentTank;

    List<TankControl> tanks;
    SpriteRenderer sprite;

    public override void Start()
    {
        base.Start();

        tanks = new List<TankControl>();
        sprite = GetComponent<SpriteRenderer>();

        this.WaitForSecondsAndDo(3.0f, GetTanks);
    }

    void GetTanks()
    {
        // Keeps a reference to the controller's list itself, not a copy.
        tanks = GameController.Instance.tankList;
        CheckMyTank();
    }

    void Update()
    {
        CheckTankNear();
    }

    void CheckMyTank()
    {
        float dist;

        foreach (TankControl tank in tanks)
        {
            dist = Vector3.Distance(tank.physics.Tr.position, transform.position);
            // If several tanks are within 4 units, the last one in the list becomes the owner.
            if (dist < 4)
            {
                currentTank = tank;
                sprite.color = currentTank.tankAnim.color.ConvertTankColor();
            }
        }
    }

    void CheckTankNear()
    {
        if (currentTank == null || currentTank.Flag == null)
            return;

        // Remote tanks are skipped, so a delivery is only detected where the tank is simulated.
        if (!currentTank.photonView.isMine && !currentTank.photonView.isSceneView)
            return;

        //check nearest tank
        float dist;

        dist = Vector3.Distance(currentTank.physics.Tr.position, transform.position);

        if (dist < GameBalance.Instance.dominationDistance)
        {
            OnFlagDelivered();
        }
    }

    public void OnFlagDelivered()
    {
        GMCaptureFlag mode = GameController.Instance.GetGameMode() as GMCaptureFlag;
        mode.OnFlagCaptured(this);

        SoundManager.Instance.PlaySound(SoundManager.SoundEvents.Capture, 1);

        // Scene-owned tanks can deliver locally but send no RPC; only a tank owned by this client
        // broadcasts OnFlagCaptured.
        if (currentTank.photonView.isMine)
        {
            LevelController.Instance.photonView.RPC("OnFlagCaptured", PhotonTargets.Others, (short)id);
        }
    }
}
