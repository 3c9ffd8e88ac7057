/*
 * Runs a capture point for domination mode. Each frame it finds the live tanks within
 * dominationDistance. A lone tank builds progress from 0 to 100, and a lone rival drains the
 * current owner until the point turns neutral again. Progress for each tank lives in the tanks
 * dictionary, which is filled from GameController's tank list 3 seconds after Start and rebuilt
 * whenever one of its keys has been destroyed. Reaching 100 calls Dominate, which notifies
 * GMDomination and, on the capturing tank's own client, sends the capture over Photon, while
 * StatusFeedback and UpdateColor show the state on a progress bar and the sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class DOMStructure : Structure 
{
    public TankControl currentTank;
    public GameObject status;
    public GameObject filler;

    /// <summary>
    /// _isNeutral and _isDominated together give three states: neutral (true, false), being
    /// captured by currentTank (false, false) and dominated by currentTank (false, true).
    /// </summary>
    public bool _isNeutral;
    public bool _isDominated;

    public SpriteRenderer sprite;
    public SpriteRenderer fillerSprite;

    /// <summary>
    /// Holds capture progress for each tank, from 0 to initialStatus; it stays empty until
    /// UpdateTanks first runs, so until then no tank counts as near.
    /// </summary>
    Dictionary<TankControl, float> tanks;

    float initialStatus = 100;
    float _hitTime;

    public override void Start()
    {
        base.Start();

        status = transform.Find("Status").gameObject;
        filler = status.transform.Find("Bkg/Fill").gameObject;
        sprite = GetComponent<SpriteRenderer>();
        fillerSprite = filler.GetComponent<SpriteRenderer>();

        _isNeutral = true;
        _isDominated = false;

        // This works before tanks is created because _isNeutral is already true, so StatusFeedback
        // never reads the dictionary here.
        StatusFeedback();
        UpdateColor(TankColor.Yellow);
        tanks = new Dictionary<TankControl, float>();

        this.WaitForSecondsAndDo(3.0f, UpdateTanks);

        // Runs again here because the call from Awake came before fillerSprite was found, so the
        // bar's sorting was skipped then.
        SetupLayer();
    }

    void Update()
    {
        CheckNearTank();
        StatusFeedback();

        // StatusFeedback refreshes _hitTime only when the bar's scale changes, so the bar hides
        // one second after progress last moved.
        if (_hitTime + 1 < Time.time)
        {
            status.SetActive(false);
        }
    }

    void CheckNearTank()
    {
        CheckTanks();

        //check nearest tank
        float dist;

        bool isNeutral = true;
        List<TankControl> tanksNear = new List<TankControl>();

        foreach (KeyValuePair<TankControl, float> item in tanks)
        {
            if (item.Key.Dead)
                continue;

            dist = Vector3.Distance(item.Key.physics.Tr.position, transform.position);
            if (dist < GameBalance.Instance.dominationDistance)
            {
                tanksNear.Add(item.Key);

                isNeutral = false;
            }
        }

        // With two or more tanks in range the point is contested: no tank gains and nothing drains
        // this frame.
        if (tanksNear.Count == 1)
        {
            foreach (TankControl tank in tanksNear)
            {
                AddDomination(tank);
            }
        }

        // Only an empty zone drains an unfinished capture or refills a dominated owner.
        if (isNeutral)
		{
            AddNeutralDomination();
		}
    }

    void AddDomination(TankControl p_tank)
    {
        // Claiming a neutral point sets the owner and colour and zeroes every tank's progress, so
        // the capture starts from zero.
        if (_isNeutral)
        {
            tanks[p_tank] += Time.deltaTime * GameBalance.Instance.dominationMultiplier;
            _isNeutral = false;
            currentTank = p_tank;

            UpdateColor(currentTank.tankAnim.color);
            ResetAllStatus();
        }
        else if (currentTank == p_tank)
        {
            // The owner, alone in range, gains dominationMultiplier per second; a multiplier of 20
            // would take 5 seconds to go from 0 to 100.
            tanks[p_tank] += Time.deltaTime * GameBalance.Instance.dominationMultiplier;
            if (tanks[p_tank] >= initialStatus)
            {
                Dominate(p_tank);
            }
        }
        else
        {
            // A lone rival drains the owner instead of gaining itself; at zero the point turns
            // neutral with the rival as currentTank, and on the next frame the rival claims it
            // through the neutral branch.
            tanks[currentTank] -= Time.deltaTime * GameBalance.Instance.dominationMultiplier;
            if (tanks[currentTank] <= 0)
            {
                currentTank = p_tank;
                _isDominated = false;
                _isNeutral = true;

                UpdateColor(TankColor.Yellow);
                ResetAllStatus();
            }
        }

        // Keeps both entries within 0 to initialStatus, so gains and drains cannot overshoot.
        if (currentTank != null)
            tanks[currentTank] = Mathf.Clamp(tanks[currentTank], 0, initialStatus);
        tanks[p_tank] = Mathf.Clamp(tanks[p_tank], 0, initialStatus);
    }

    void AddNeutralDomination()
    {
        //drain
        if (!_isNeutral && !_isDominated)
        {
            // A dominated point left empty only regains progress up to 100, so it stays owned
            // until a rival drains it to zero.
            if (currentTank != null)
                tanks[currentTank] -= Time.deltaTime * GameBalance.Instance.dominationMultiplier;
        }
        //recover domination
        else if (!_isNeutral && _isDominated && currentTank != null)
        {
            tanks[currentTank] += Time.deltaTime * GameBalance.Instance.dominationMultiplier;
        }

        if (currentTank != null)
            tanks[currentTank] = Mathf.Clamp(tanks[currentTank], 0, initialStatus);
    }
        
    public void Dominate(TankControl p_tank)
    {
        // Runs once per ownership, because _isDominated stays true until a rival drains the owner
        // to zero.
        if (_isDominated)
            return;

        tanks[p_tank] = initialStatus;
        _isDominated = true;

        UpdateColor(p_tank.tankAnim.color);
        SoundManager.Instance.PlaySound(SoundManager.SoundEvents.Capture, 1);

        GMDomination mode = GameController.Instance.GetGameMode() as GMDomination;
        mode.OnBaseDominated(this);

        // Only the client that owns the capturing tank sends DominateStructure, with the structure
        // id and the progress as shorts, so each capture is announced once.
        if (p_tank.photonView.isMine)
        {
            //sync energy
            short e = (short)tanks[p_tank];
            LevelController.Instance.photonView.RPC("DominateStructure", PhotonTargets.Others, (short)id, e);
        }
    }

    public void StatusFeedback()
    {
        status.SetActive(true);

        float pc;
        if (_isNeutral)
        {
            pc = 0;
        }
        else
        {
            // Progress as a fraction for the bar's X scale: 60 of 100 gives 0.6.
            pc = tanks[currentTank] / initialStatus;
        }

        float actualS = filler.transform.localScale.x;

        // Only a real change in scale restarts the one-second window in which the bar stays
        // visible.
        if (! Mathf.Approximately(actualS, pc))
        {
            _hitTime = Time.time;
        }

        filler.transform.SetScaleX(pc);
    }

    void ResetAllStatus()
    {
        // The keys are copied first, so the dictionary is not changed while its own key collection
        // is being enumerated.
        List<TankControl> temp = new List<TankControl>(tanks.Keys);
        foreach (TankControl tank in temp)
        {
            tanks[tank] = 0;
        }
    }

    void UpdateColor(TankColor color)
    {
        // While neutral the colour argument is unused and the point is white with a black bar;
        // while capturing only the bar takes the capturer's colour, and the sprite joins it once
        // the point is dominated.
        if (_isNeutral)
        {
            sprite.color = Color.white;
            fillerSprite.color = Color.black;
        }
        else
        {
            if (_isDominated)
            {
                sprite.color = color.ConvertTankColor();
            }
            else
            {
                sprite.color = Color.white;
            }

            fillerSprite.color = color.ConvertTankColor();
        }
    }

    void CheckTanks()
    {
        foreach (KeyValuePair<TankControl, float> item in tanks)
        {
            // A destroyed tank key means the list is stale, so all progress is rebuilt from
            // scratch at zero; a point whose owner is gone is neutral again.
            if (item.Key == null)
            {
                UpdateTanks();
                if (currentTank == null)
                {
                    _isNeutral = true;
                    _isDominated = false;
                    UpdateColor(TankColor.Yellow);
                }
                return;
            }
        }
    }

    void UpdateTanks()
    {
        tanks.Clear();

        foreach (TankControl tank in GameController.Instance.tankList)
        {
            // Skips tanks that are already destroyed, so no null key enters the dictionary.
            if (tank != null && tank.gameObject != null)
                tanks.Add(tank, 0);
        }
    }

    public override void SetupLayer()
    {
        base.SetupLayer();
        
        if (fillerSprite)
        {
            // The filler sits two sorting orders above the point's sprite and the background one
            // above, so the bar draws over the structure.
            fillerSprite.sortingOrder = sprite.sortingOrder + 2;
            SpriteRenderer bkg = status.transform.Find("Bkg").GetComponent<SpriteRenderer>();
            bkg.sortingOrder = sprite.sortingOrder + 1;
        }
    }
}
