/*
 * Runs the campaign map screen. Show resets the campaign and reveals the map. InitMode builds the
 * current level's track and starts a local race. After the match, ShowAfterMatch opens the score
 * widget, and its close callback OnClosedScore advances the level on a win before showing either
 * the map or the finale. Progress lives in GMCampaign.Instance.currentLevel, while the private
 * currentLevel copy remembers which marker was just played. The played flag separates a fresh
 * start, which costs a credit, from later levels, where a loss is continued by a rewarded video or
 * a credit.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

public class CampaignScreen : BaseCanvas
{
    public Animator[] levels;
    public List<SpriteRenderer> flags;
    public Animator generalAnim;
    public Animator ballonAnim;
    /// <summary>
    /// Copied from GMCampaign in InitMode. ShowMap needs this copy because OnClosedScore has
    /// already advanced GMCampaign's value by the time the map animates the played marker.
    /// </summary>
    private int currentLevel;
    public UIPopupList levelsPopup;
    public UIButton playBt;
    public UIButton restartBt;
    public AudioClip[] winClips;
    public AudioClip[] loseClips;
    private AudioSource _source;
    public TypeWriterActivator typeFX;
    public ScoreCampaignWidget scoreWidget;
    public GameObject mainCtr;
    public GameObject mapBlack;
    public GameObject mapBoard;
    public GameObject parentMap;
    public GameObject wonAnim;
    private VideoWidget videoWidget;
    /// <summary>
    /// False from Show until the first InitMode, so IsStartLevel does not treat a lost level 0 as a
    /// fresh start.
    /// </summary>
    private bool played;
    /// <summary>
    /// Both counters are reset in Show, raised in OnNextClicked and reported in the Campaign_Finish
    /// event.
    /// </summary>
    private int videoContinues;
    private int creditContinue;
    /// <summary>
    /// Set in Show; ShowWonAnim subtracts it from Time.time to report the campaign length in
    /// seconds.
    /// </summary>
    private float startTime;
    private IEnumerator coroutine;
    public UILabel fireCreditAlert;

    public override void Awake()
    {
        base.Awake();
        // Both components are looked up on this same GameObject, and Hide, ShowScore and the sound
        // methods use them directly, so the object must carry a VideoWidget and an AudioSource.
        videoWidget = GetComponent<VideoWidget>();
        _source = GetComponent<AudioSource>();
    }

    public override void Start()
    {
        base.Start();
        levelsPopup.Clear();
        // Picking an item sets GMCampaign's level to that item's index, for example "Level 3"
        // gives 3.
        levelsPopup.onChange.Add(new EventDelegate(() =>
        {
            GMCampaign.Instance.currentLevel = levelsPopup.items.IndexOf(levelsPopup.value);
        }));
        // Ten entries give indices 0 to 9, all below IsFinalLevel's cutoff of 10.
        for (int i = 0; i < 10; i++)
        {
            levelsPopup.AddItem("Level " + i);
        }

        levelsPopup.gameObject.SetActive(Debug.isDebugBuild);
        flags = new List<SpriteRenderer>();
        foreach (var level in levels)
        {
            // Each level object needs a direct child named "Flag" with a SpriteRenderer, or this
            // lookup fails.
            flags.Add(level.transform.Find("Flag").GetComponent<SpriteRenderer>());
        }
    }

    public override void Hide()
    {
        ToggleFlags(false);
        videoWidget.FinishVideo();
        // Stops a pending PlayGenWait so "general" can't start after the screen has closed.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        generalAnim.Play("general empty", 0, 0);
        generalAnim.GetComponent<PlaySound>().enabled = false;
        base.Hide();

    }

    public override void Show()
    {
        ToggleFlags(false);
        base.Show();
        mainCtr.SetActive(true);
        wonAnim.SetActive(false);
        parentMap.SetActive(true);
        scoreWidget.Hide();
        ballonAnim.gameObject.SetActive(false);

        // played is cleared first, so StartNewCampaign receives false.
        played = false;
        GMCampaign.Instance.StartNewCampaign(played);
        CheckLevels();
        BattleManager.Instance.battleMode = RaceMode.Campaign;
        MobileInput.Instance.DisableAllTouchBts();
        // Random.Range with int arguments excludes the maximum, so the key ends in 1, 2 or 3.
        typeFX.localizationKey = "general_newGame0" + UnityEngine.Random.Range(1, 4);
        restartBt.isEnabled = false;
        playBt.isEnabled = true;
        fadeAlpha = false;
        // Without isOuya, the video plays while the map stays black for delayTime + fadeTime, and
        // then the board and flags appear. With isOuya, the board shows at once and the general
        // animation and flags follow after 1.2 s.
        if (!ApplicationManager.Instance.isOuya)
        {
            videoWidget.Show(delayTime + fadeTime);
            mapBoard.SetActive(false);
            mapBlack.SetActive(true);
            this.WaitForSecondsAndDo(delayTime + fadeTime, () =>
            {
                mapBoard.SetActive(true);
                mapBlack.SetActive(false);
                ToggleFlags(true);
            });
        }
        else
        {
            this.WaitForSecondsAndDo(1.2f, () =>
            {
                GUIManager.Instance.Campaign.PlayGeneralAnim();
                ToggleFlags(true);
            });
            videoWidget.HideCtr();
            mapBoard.SetActive(true);
            mapBlack.SetActive(false);
        }
        videoContinues = creditContinue = 0;
        startTime = Time.time;
        // The alert stays visible until InitMode hides it.
        fireCreditAlert.gameObject.SetActive(true);
    }

    public void ShowAfterMatch()
    {
        // Hides the map content, enables restart, and shows the score 0.1 s later.
        mainCtr.SetActive(false);
        GUIManager.Instance.HUD.Hide();
        MobileInput.Instance.DisableAllTouchBts();
        restartBt.isEnabled = true;
        this.WaitForSecondsAndDo(0.1f, () =>
        {
            ShowScore();
        });
    }

    private void ShowScore()
    {
        // Shows only the canvas, skipping Show's campaign reset; the score widget calls
        // OnClosedScore when it is closed.
        base.Show();
        scoreWidget.Setup(OnClosedScore);
        SoundManager.Instance.PlayMenuSoundtrack();
        // Stops any win or lose clip still playing.
        _source.Stop();
        if (GMCampaign.Instance.PlayerWon)
        {
            typeFX.localizationKey = "general_won0" + UnityEngine.Random.Range(1, 4);
        }
    }

    public void OnClosedScore()
    {
        mainCtr.SetActive(true);
        GUIManager.Instance.HUD.background.SetActive(true);
        if (GMCampaign.Instance.PlayerWon)
        {
            // Advancing before the IsFinalLevel checks means they test the new value. For example,
            // winning level 9 gives 10, which calls FinishCampaign and shows the won animation
            // instead of the map.
            GMCampaign.Instance.currentLevel++;

            if (IsFinalLevel())
            {
                GSManager.Instance.creditsHandler.FinishCampaign();
            }
        }

        GameController.Instance.ClearLevel();
        if (GMCampaign.Instance.PlayerWon && IsFinalLevel())
        {
            ShowWonAnim();
        }
        else
        {
            ShowMap();
        }
        PlayGeneralAnim();
    }

    public void ShowMap()
    {
        // After a win, GMCampaign's level is one past the marker just played, so CheckLevels
        // leaves that marker alone and it plays "Flag". After a loss, both values are equal, so
        // the marker is reset and then plays "Flag Lose".
        ToggleFlags(true);
        CheckLevels();
        if (GMCampaign.Instance.PlayerWon)
        {
            levels[currentLevel].Play("Flag");
            typeFX.localizationKey = "general_won0" + UnityEngine.Random.Range(1, 4);
        }
        else
        {
            levels[currentLevel].Play("Flag Lose");
            typeFX.localizationKey = "general_lose0" + UnityEngine.Random.Range(1, 4);
        }

    }

    private void ShowWonAnim()
    {
        wonAnim.SetActive(true);
        parentMap.SetActive(false);
        playBt.isEnabled = false;
        typeFX.localizationKey = "general_wonCampaign";
        SoundManager.Instance.PlaySoundTrack(TrackType.EndCampaign);
        // Seconds since the last Show.
        float totalTime = Time.time - startTime;
        Analytics.CustomEvent("Campaign_Finish", new Dictionary<string, object>
{
    { "creditContinue", creditContinue + " credit continue" },
    { "videoContinues",  videoContinues + " video continue"},
    { "totalTime",  totalTime }
});
        PlayGeneralAnim();
    }

    public void PlayGeneralAnim()
    {
        // The balloon animation starts at once, and "general" starts after one second through
        // PlayGenWait.
        ballonAnim.gameObject.SetActive(true);
        ballonAnim.enabled = generalAnim.enabled = true;
        // The coroutine is kept so that Hide, or the next call, can stop it.
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = PlayGenWait();
        StartCoroutine(coroutine);
        ballonAnim.Play("ballon general");
    }

    private IEnumerator PlayGenWait()
    {
        yield return new WaitForSeconds(1);
        // Restarts "general" from time 0 on layer 0.
        generalAnim.Play("general", 0, 0);


    }

    public void LoseSnd()
    {
        if (SoundManager.Instance.isSoundFXDisabled) return;
        // Int Random.Range excludes Length, so any index is valid; the clip array must not be
        // empty.
        _source.clip = loseClips[UnityEngine.Random.Range(0, loseClips.Length)];
        _source.Play();
    }

    public void WinSnd()
    {
        if (SoundManager.Instance.isSoundFXDisabled) return;
        _source.clip = winClips[UnityEngine.Random.Range(0, winClips.Length)];
        _source.Play();
    }

    private void CheckLevels()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            // Resets every marker at or above GMCampaign's level. For example, at level 3 markers
            // 3 and up play "Reset" and markers 0 to 2 keep their state.
            if (GMCampaign.Instance.currentLevel <= i)
            {
                levels[i].Play("Reset");
            }
        }
    }

    public void InitMode()
    {
        EveryplayController.Instance.ResetVideo();
        // Track creation is deferred to a coroutine. played becomes true so IsStartLevel turns
        // false, and the level is recorded for ShowMap.
        StartCoroutine(CreateTrack());
        played = true;
        fireCreditAlert.gameObject.SetActive(false);
        currentLevel = GMCampaign.Instance.currentLevel;
    }

    IEnumerator CreateTrack()
    {
        // Waits for the end of the frame, then resets the game and instantiates the prefab for
        // GMCampaign's current level. After clearing tanks, hiding this screen and stopping music,
        // it waits 0.1 s before creating the race.
        yield return new WaitForEndOfFrame();
        GMCampaign.Instance.ResetGame();
        string trackPrefab = TagLayerEnum.GetTrackPrefab(GMCampaign.Instance.currentLevel);

        Instantiate(AssetsManager.GetPrefabs(trackPrefab));
        GameController.Instance.tankDict = new Dictionary<int, TankControl>();
        Hide();
        SoundManager.Instance.StopSoundtrack();
        yield return new WaitForSeconds(0.1f);
        BattleManager.Instance.CreateLocalRace();
        GUIManager.Instance.Loading.HideLoading(Localization.Get("loading"));
    }

    private void Close()
    {
        EveryplayController.Instance.ResetVideo();
        GUIManager.Instance.ShowMainMenuNoAnim();
        Hide();
    }

    public void OnBackClicked()
    {
        // Asks for confirmation only when progress would be lost: not a fresh start, not past the
        // last level, and the last match won. Flags are hidden while the dialog is open and
        // restored after either answer.
        if (!IsStartLevel() && !IsFinalLevel() && GMCampaign.Instance.PlayerWon)
        {
            ToggleFlags(false);
            GUIManager.Instance.errorDialog.SetError(Localization.Get("campaign_warning_progress"), Localization.Get("campaign_warning"), Localization.Get("campaign_warning_yes"), Localization.Get("campaign_warning_no"));
            GUIManager.Instance.errorDialog.SetCallback((obj) =>
            {
                if (obj)
                {
                    Close();
                }
                ToggleFlags(true);
            });
        }
        else
        {
            Close();
        }
    }

    public void OnRestartedClicked()
    {
        // Uses the same condition as OnBackClicked, but flags are restored only on "no", since
        // "yes" calls Restart.
        if (!IsStartLevel() && !IsFinalLevel() && GMCampaign.Instance.PlayerWon)
        {
            ToggleFlags(false);
            GUIManager.Instance.errorDialog.SetError(Localization.Get("campaign_warning_progress"), Localization.Get("campaign_warning"), Localization.Get("campaign_warning_restart"), Localization.Get("campaign_warning_no"));
            GUIManager.Instance.errorDialog.SetCallback((obj) =>
            {
                if (obj)
                {
                    Restart();
                }
                else
                {
                    ToggleFlags(true);
                }

            });
        }
        else
        {
            Restart();
        }
    }

    void Restart()
    {
    }

    public void OnNextClicked()
    {
        // A fresh start needs a credit: InitMode runs and then one credit is consumed. Without
        // credits, the store dialog is shown.
        if (IsStartLevel())
        {
            if (GSManager.Instance.creditsHandler.HasCredits())
            {
                InitMode();
                GSManager.Instance.creditsHandler.ConsumeCredit();
            }
            else
            {
                GUIManager.Instance.errorDialog.SetError(
                    Localization.Get("campaign_nocredits"), Localization.Get("campaign_warning"), Localization.Get("campaign_goToStore"), Localization.Get("campaign_warning_no"));
            }
        }
        else
        {
            // After a win the next level starts free. After a loss, a rewarded video is offered
            // first, then a credit, and otherwise the store dialog.
            if (GMCampaign.Instance.PlayerWon)
            {
                InitMode();
            }
            else
            {
                if (VideoAdReady())
                {
                    ShowVideoReward();
                    // Counted when the offer is shown, before the player answers.
                    videoContinues++;
                    Analytics.CustomEvent("Campaign", new Dictionary<string, object>
                    {
                        { "continue", "video" },
                        { "amount", videoContinues + " video continue"}
                    });
                }
                else if (GSManager.Instance.creditsHandler.HasCredits())
                {
                    ContinueWithCredit();
                    creditContinue++;
                    Analytics.CustomEvent("Campaign", new Dictionary<string, object>
                    {
                        { "continue", "credit" },
                        { "amount", creditContinue + " credit continue"}
                    });
                }
                else
                {
                    GUIManager.Instance.errorDialog.SetError(
                        Localization.Get("campaign_nocredits"), Localization.Get("campaign_warning"), Localization.Get("campaign_goToStore"), Localization.Get("campaign_warning_no"));
                }
            }
        }
    }

    void ContinueWithCredit()
    {
        GUIManager.Instance.errorDialog.SetError(
            Localization.Get("campaign_useCredits"), Localization.Get("campaign_warning"), Localization.Get("campaign_continue"), Localization.Get("campaign_warning_no"));
        // The credit is consumed only if the player confirms.
        GUIManager.Instance.errorDialog.SetCallback((obj) =>
        {
            if (obj)
            {
                GSManager.Instance.creditsHandler.ConsumeCredit();
                InitMode();
            }
        });
    }

    void ShowVideoReward()
    {
        GUIManager.Instance.errorDialog.SetError(
          Localization.Get("campaign_watchVideo"), Localization.Get("campaign_warning"), Localization.Get("campaign_watch"), Localization.Get("campaign_warning_no"));
        GUIManager.Instance.errorDialog.SetCallback((obj) =>
        {
            if (obj)
            {
                OnWatchClicked();
            }
        });
    }

    public void OnWatchClicked()
    {
        if (ApplicationManager.Instance.isOuya) return;
        // Shows the rewarded ad only where ads are supported and one is ready; the outcome goes to
        // HandleAction.
        if (!VideoAdReady())
        {
            return;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleAction;
        Advertisement.Show("rewardedVideoZone", options);
    }

    bool VideoAdReady()
    {
        if (ApplicationManager.Instance.isOuya) return false;
        Debug.Log("Advertisement.IsReady " + Advertisement.IsReady("rewardedVideoZone"));
        return Advertisement.isSupported && Advertisement.IsReady("rewardedVideoZone");
    }

    private void HandleAction(ShowResult obj)
    {
        // Only a finished view starts the level; a skipped or failed ad leaves the screen as it
        // is.
        if (obj == ShowResult.Finished)
        {
            InitMode();
        }
    }

    public void OnSkipClicked()
    {
        videoWidget.OnSkipVideo();
    }

    private void ToggleFlags(bool enable)
    {
        foreach (var item in flags)
        {
            item.gameObject.SetActive(enable);
            // Shown flags get sorting order 1 and hidden ones get -1.
            item.sortingOrder = enable ? 1 : -1;
        }

    }

    bool IsFinalLevel()
    {
        // True once the level reaches 10, that is, after winning index 9.
        return GMCampaign.Instance.currentLevel >= 10;
    }

    bool IsStartLevel()
    {
        // Level 0 counts as the start only until InitMode sets played.
        return GMCampaign.Instance.currentLevel == 0 && !played;
    }
}
