/*
 * Domination mode. Once levelTime has elapsed, each player is scored from the bases their tank
 * holds, their kills and their deaths, and the players are sorted by score. Players not caught in
 * a tie go onto the podium and their tanks are removed from play. If any scores tie, the mode
 * enters sudden death and disables every base. It then reruns the check on each tank death until
 * no tie remains, and then finishes the game.
 */
using UnityEngine;
using System.Collections.Generic;

public class GMDomination : GMBase
{
    public float levelTime;

    float timer;
    bool suddenDeath;
    bool draw;

    /// <summary>
    /// Number of dominated bases per tank; it is zeroed for every tank in tankList before each
    /// count.
    /// </summary>
    Dictionary<TankControl, int> basesDict;
    public List<Player> players;
    /// <summary>
    /// Score multiplier that drops by one on each CheckWinner call. Example: 2 bases, 3 kills and 1
    /// death give (20+15-2)=33, which is 330 on the first check and 297 on the next.
    /// </summary>
    int round;

    public GMDomination() {}
	// Use this for initialization

	void Awake()
	{
	    // Starts disabled so Update does not advance the timer before StartGame.
	    enabled = false;
        basesDict = new Dictionary<TankControl, int>();
	}

    void Start()
    {
        // Tank deaths matter only during sudden death; see OnTankDied.
        GameController.OnTankDied += OnTankDied;
    }
    public override void StartGame()
    {
        base.StartGame();

        ResetAllBases();
        timer = 0;
        enabled = true;
        suddenDeath = false;

        round = 10;
        //Workround to avoid sort damaging the player list
        players = new List<Player>(playerList);
    }

    void Update () 
	{
        // During sudden death the clock stops and checks are driven by OnTankDied instead.
        if (finished || suddenDeath)
            return;

        timer += Time.deltaTime;

        PlayerPanelController.Instance.UptateTimer(levelTime - timer);
	    // CheckWinner runs on every frame the guard above still lets through once timer exceeds
	    // levelTime.
	    if (timer > levelTime)
	    {
            CheckWinner();
	    }
	}

    void CheckWinner()
    {
        // The order matters: counts are zeroed before recounting, and scores must exist before
        // sorting. The sort sets the draw flags that CheckPodium reads.
        ResetAllBases();
        CalcBases();
        CalcScore();
        SortWinners();
        CheckPodium();

        // A tie found while already in sudden death changes nothing here; the next tank death
        // triggers another check.
        if (draw)
        {
            if (!suddenDeath)
            {
                BattleStatusHUD.instance.SetStatus(Localization.Get("suddenDeath_message_first"), Localization.Get("suddenDeath_message_2nd"), SoundManager.SoundEvents.SuddenDeath);
                suddenDeath = true;
                DisableBases();
            }
        }
        else
        {
            FinishGame();
        }
    }
    public void OnBaseDominated(DOMStructure domStructure)
    {
        
    }

    private void OnTankDied(TankControl tank)
    {
        if (suddenDeath)
        {
            CheckWinner();
        }
    }
    public override void FinishGame()
    {
        base.FinishGame();
        suddenDeath = false;
    }
    /// <summary>
    /// Throws if the tank was not in tankList when ResetAllBases last ran, since the dictionary has
    /// no entry for it.
    /// </summary>
    public override int GetExtraScore(TankControl tank)
    {
        return basesDict[tank];
    }

    void ResetAllBases()
    {
        foreach (TankControl tank in GameController.Instance.tankList)
        {
            if (basesDict.ContainsKey(tank))
            {
                basesDict[tank] = 0;
            }
            else
            {
                basesDict.Add(tank,0);
            }
        }
    }
    void CalcBases()
    {
        List<Structure> structures = LevelController.Instance.structures;

        foreach (Structure attr in structures)
        {
            // Exact type comparison, so subclasses of DOMStructure are not counted.
            if (attr.GetType().Equals(typeof (DOMStructure)))
            {
                DOMStructure dom = attr as DOMStructure;
                if (dom._isDominated)
                {
                    // currentTank must already be a key, that is, a tank present in tankList at
                    // the last reset.
                    basesDict[dom.currentTank]++;
                }
            }
        }
    }
    void CalcScore()
    {
        foreach (Player player in playerList)
        {
            // Players already on the podium keep their previous score and draw flag.
            if (podium.Contains(player))
                continue;

            player.matchScore = GetExtraScore(player.tank)*10;
            player.matchScore += player.kills*5;
            player.matchScore -= player.deaths*2;

            player.matchScore *= round;
            player.draw = false;
        }
        round--;
    }
    void SortWinners()
    {
        draw = false;
        // Sorts ascending by matchScore. When two different players compare equal, the shared draw
        // flag is raised and both players are marked; both branches return res.
        players.Sort((player1, player2) =>
        { 
            Debug.Log(player1.tank.name + "  " + player2.tank.name);
            int res =player1.matchScore.CompareTo( player2.matchScore);
            if (res == 0 && player1 != player2)
            {
                draw = true;
                player1.draw = player2.draw = true;
            }
            else
            {
                Debug.Log(player1.draw + "  " + player2.draw);
                return res;
            }
            Debug.LogWarning("res  " + res);
            return res;
        });
    }
    /// <summary>
    /// The podium is rebuilt from the sorted list, so players are pushed in ascending score order.
    /// Each pushed tank is disabled and moved far along x.
    /// </summary>
    void CheckPodium()
    {
        podium.Clear();

        foreach (Player player in players)
        {
            Debug.Log(player.tank.name + "  " + player.draw);
            if (!player.draw || !draw)
            {
                podium.Push(player);


                player.tank.Disable();
                TransformSetter.SetPositionX(player.tank.physics.Tr,10000);    
            }
        }
    }

    /// <summary>
    /// Only the component is switched off. CalcBases reads _isDominated regardless of enabled, so
    /// bases still count during sudden death.
    /// </summary>
    void DisableBases()
    {
        List<Structure> structures = LevelController.Instance.structures;

        foreach (Structure attr in structures)
        {
            if (attr.GetType().Equals(typeof (DOMStructure)))
            {
                DOMStructure dom = attr as DOMStructure;
                dom.enabled = false;
            }
        }
    }
}
