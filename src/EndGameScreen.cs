/*
 * Shows the post-race podium. ShowPodium waits 0.1 s, then ShowScreen hides the HUD, plays podium
 * music and defers SetupPodium to the end of the frame. SetupPodium fills one PlayerPodium per
 * entry of the game mode's podium stack, and in online mode the local player's score also updates
 * the leaderboards. Restart finishes the match and rebuilds the race: online through quick match
 * once BattleManager is Ready, local by recreating the selected track. Back returns to the main
 * menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BuildAndRun;

public class EndGameScreen : BaseCanvas
{
    public PlayerPodium[] racers;
    public Sprite[] raceSprite;
    public GameObject shareCtr;
    public UILabel extraScoreLB;

    public void ShowPodium()
    {
        Application.targetFrameRate = 30;
        MobileInput.Instance.DisableAllTouchBts();
        this.WaitForSecondsAndDo(0.1f, () =>
        {
            ShowScreen();
        });

    }

    private void ShowScreen()
    {
        GUIManager.Instance.HUD.background.SetActive(true);
        GUIManager.Instance.HUD.Hide();
        SoundManager.Instance.PlayPodium();
        base.Show();

        // The level is cleared here except online.
        if (BattleManager.Instance.battleMode != RaceMode.Online)
        {
            GameController.Instance.ClearLevel();
        }

        // Sharing is offered for every mode except local.
        shareCtr.SetActive(BattleManager.Instance.battleMode != RaceMode.Local);
        MonoEx.WaitForEndOfFrame(this, SetupPodium);
        FillOnlineMetaData();
    }

    private void SetupPodium()
    {
        foreach (var racer in racers)
        {
            racer.Hide();
        }
        // A Stack enumerates newest-first, and index i pairs each entry with racers[i] and
        // CheckScore(i). So racers needs at least as many slots as the podium, and i == 0 is the
        // top entry, which earns WonOnline for the local player.
        int i = 0;
        int finalScore = 0;
        var gameMode = GameController.Instance.GetGameMode();
        Stack<Player> podium = gameMode.podium;
        extraScoreLB.text = Localization.Get("cell_extra_score_" + gameMode.mode);

        foreach (var item in podium)
        {
            racers[i].Show();
            finalScore = LeaderboardController.Instance.CheckScore(i);
            if (PhotonNetwork.inRoom)
            {
                item.photonPlayer.SetScore(finalScore);
            }
            if (BattleManager.Instance.battleMode == RaceMode.Online)
            {
                if (item.photonPlayer.ID == BattleManager.Instance.myParticipantId)
                {
                    LeaderboardController.Instance.UpdateScore(finalScore);
                    LeaderboardController.Instance.SaveAllLeaderboards(i, item.kills);
                    if (i == 0)
                    {
                        GSManager.Instance.creditsHandler.WonOnline();
                    }
                }
                racers[i].UptateRank(item.rank);
                racers[i].UptateScore(item.points + finalScore);
            }
            else
            {
                // -1 is passed for rank and score outside online mode.
                racers[i].UptateRank(-1);
                racers[i].UptateScore(-1);
            }

            racers[i].UptateName(item.photonPlayer.name);
            racers[i].UptateFlags(gameMode.GetExtraScore(item.tank));

            racers[i].UptateKills(item.kills);
            racers[i].UptateDeaths(item.deaths);
            racers[i].UptateTank(item.tank.tankAnim.color);
            racers[i].UptateMatchScore(finalScore);
            i++;
        }
    }

    public override void Hide()
    {
        base.Hide();
        SoundManager.Instance.StopPodium();
    }

    private IEnumerator RestartOnlineRace()
    {
        Hide();
        GUIManager.Instance.Loading.ShowLoading(Localization.Get("restarting_race"));
        SoundManager.Instance.PlayMenuSoundtrack();
        yield return new WaitForSeconds(0.1f);

        // Polls every frame until the race state is Ready, then waits 0.2 s more before starting a
        // quick match.
        while (BattleManager.Instance.State != RaceState.Ready)
        {
            yield return 0;
        }
        yield return new WaitForSeconds(0.2f);

        GUIManager.Instance.MainMenu.OnQuickMatchClicked();
        GUIManager.Instance.Loading.HideLoading(Localization.Get("restarting_race"));
    }

    private IEnumerator RestartLocalRace()
    {
        Hide();
        GUIManager.Instance.Loading.ShowLoading(Localization.Get("restarting_race"));
        // The selected track is read before yielding, and the race is created 0.1 s after the
        // track.
        TrackType track = GUIManager.Instance.TrackSelection.trackType;
        yield return new WaitForEndOfFrame();
        GameController.Instance.CreateTrack((int)track);
        yield return new WaitForSeconds(0.1f);
        BattleManager.Instance.CreateLocalRace();
        GUIManager.Instance.Loading.HideLoading(Localization.Get("restarting_race"));
    }

    public void OnRestartClicked()
    {

        foreach (var item in racers)
        {
            item.Hide();
        }

        BattleManager.Instance.FinishMatch();
        if (BattleManager.Instance.battleMode == RaceMode.Online)
        {
            StartCoroutine(RestartOnlineRace());
        }
        else
        {
            StartCoroutine(RestartLocalRace());
        }
    }

    public void OnBackToMenuClicked()
    {
        StartCoroutine(BackToMenu());
    }

    private IEnumerator BackToMenu()
    {
        GUIManager.Instance.Loading.ShowLoading(Localization.Get("finishing_race"));
        Hide();

        // Online mode waits 0.1 s before FinishMatch.
        if (BattleManager.Instance.battleMode == RaceMode.Online)
        {
            yield return new WaitForSeconds(0.1f);
        }
        BattleManager.Instance.FinishMatch();
        GUIManager.Instance.MainMenu.Show();
        GUIManager.Instance.Loading.HideLoading(Localization.Get("finishing_race"));

    }

    public void OnChangeTrackClicked()
    {
    }

    public void FillOnlineMetaData()
    {
        // Returns early when no LevelController exists; otherwise sets the Everyplay level name,
        // highscore and rank.
        if (LevelController.Instance == null) return;
        TrackType levelPlay = LevelController.Instance.track;
        Everyplay.SetMetadata("level_name", "Map " + Localization.Get(levelPlay.ToString()));
        Everyplay.SetMetadata("highscore", LeaderboardController.Instance.totalScore);
        Everyplay.SetMetadata("rank", LeaderboardController.Instance.rank);
    }
}
