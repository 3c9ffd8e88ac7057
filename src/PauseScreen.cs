/*
 * Pauses a match. Outside Campaign mode it stops the game clock and the cars; in Campaign mode it
 * only hides the HUD background. On desktop-class, non-Ouya builds it fades a blur on the level
 * camera in, and fades it out on Hide. The static paused flag shows whether the screen is open.
 */
using UnityEngine;
using DG.Tweening;

public class PauseScreen : BaseCanvas
{
    private Blur blur;
    private Tweener tweener;

    void Update()
    {
        if (panel.enabled && Input.GetKeyDown(KeyCode.Escape))
        {
            OnCloseClicked();
        }
    }

    public override void Show()
    {
        base.Show();
        if (BattleManager.Instance.battleMode != RaceMode.Campaign)
        {
            // With timeScale at 0, the blur fade-in below needs SetUpdate(true) to keep running.
            Time.timeScale = 0;
            GameController.Instance.PauseAllCars(false);
        }
        else
        {
            GUIManager.Instance.HUD.background.SetActive(false);
        }
        paused = true;
        ShowBlur();
        // Integer Random.Range excludes its upper bound, so one of tips 1 to 5 is picked.
        tipLB.text = Localization.Get("tip_" + Random.Range(1, 6));
    }

    public override void Hide()
    {
        base.Hide();
        paused = false;
        if (ApplicationManager.Instance.isMobile == false && ApplicationManager.Instance.isOuya == false && blur)
        {
            blur.enabled = true;
            tweener = DOTween.To(() => blur.blurSize, x => blur.blurSize = x, 0, 0.4f).OnComplete<Tweener>(OnFinishBlur);
        }
    }

    public void OnResumeClicked()
    {
        Hide();
        GUIManager.Instance.HUD.Show();
        if (BattleManager.Instance.battleMode != RaceMode.Campaign)
        {
            Time.timeScale = 1;
            GameController.Instance.PauseAllCars(true);
        }
    }

    public void OnCloseClicked()
    {
        // Restores normal time before ending the match, since Show may have set it to 0.
        Time.timeScale = 1;
        BattleManager.Instance.FinishMatch();
        GUIManager.Instance.MainMenu.Show();
        GUIManager.Instance.HUD.Hide();
        Hide();
    }

    void ShowBlur()
    {
        // Kills a running fade-out so its OnFinishBlur cannot disable the blur during the new
        // fade-in.
        if (tweener != null)
        {
            tweener.Kill();
        }
        blur = LevelController.Instance.levelCamera.GetComponent<Blur>();
        if (ApplicationManager.Instance.isMobile == false && ApplicationManager.Instance.isOuya == false && blur)
        {
            blur.enabled = true;
            blur.blurSize = 0;
            DOTween.To(() => blur.blurSize, x => blur.blurSize = x, 6, 1).SetUpdate(true);
        }
    }

    public void OnFinishBlur()
    {
        if (blur)
        {
            blur.enabled = false;
        }
    }

    public UILabel tipLB;
    public static bool paused;
}
