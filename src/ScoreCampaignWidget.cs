/*
 * Shows the campaign score breakdown. Setup stores the close callback, fills four rows from
 * GMCampaign's CampaignScore, and reveals the animated total after six seconds. OnClosedClicked
 * hides the widget and then runs the callback.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System;
using UnityEngine;

public class ScoreCampaignWidget : MonoBehaviour
{
    public ScoreIncreaser scoreLB;
    public UILabel hishscoreLB;
    public ScoreWidget[] scores;
    public Action OnClosed;
    public GameObject newHiScore;

    private CampaignScore campScore;

    public void Setup(Action callback)
    {
        OnClosed = callback;
        gameObject.SetActive(true);
        campScore = GMCampaign.Instance.scoreCamp;
        scores[0].Setup(campScore.tankAmount, campScore.tankScore);
        scores[1].Setup(campScore.turretAmount, campScore.turretScore);
        scores[2].Setup(campScore.rescueAmount, campScore.rescueScore);
        scores[3].Setup(campScore.timeAmount, campScore.timeScore);
        scoreLB.gameObject.SetActive(false);
        this.WaitForSecondsAndDo(6, () =>
        {
            scoreLB.gameObject.SetActive(true);
            scoreLB.StartFX(campScore.score);
        });
        hishscoreLB.text = campScore.highscore.ToString();
        // The badge appears only on a strict increase, for example 1200 over 1000; equal values
        // hide it.
        newHiScore.SetActive(campScore.highscore > campScore.lastHighscore);
    }

    public void OnClosedClicked()
    {
        Hide();
        // OnClosed is set by Setup, which must run first.
        OnClosed();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
