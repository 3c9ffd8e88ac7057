/*
 * Runs a reward reveal after a match. Show starts the bounce animation, hides every effect,
 * enables the stop button and, unless music is off, swaps the soundtrack for this screen's loops.
 * SetBonus decides the outcome shown. Pressing stop plays the reveal, timed effects and sounds,
 * then returns to the main menu after 4.5 seconds.
 */
using UnityEngine;

public class RewardScreen : BaseCanvas
{
    public Animator warAnimator;
    public UILabel creditsAmount;
    public GameObject reward;
    public GameObject fail;
    public GameObject[] coinsFX;
    public GameObject firewoksFX;
    public GameObject cherryFX;
    public UIButton stopBt;
    public AudioSource musicFx;
    public AudioSource randomFx;
    public AudioClip happyClip;
    public AudioClip sadClip;
    public AudioClip stopClip;

    /// <summary>
    /// -1 marks a loss, and 1, 5 and 10 pick the matching coin effect; 0 turns on neither the
    /// reward nor the fail object.
    /// </summary>
    private int creditsBonus;

	public override void Show()
	{
		base.Show();
		warAnimator.SetLayerWeight(1, 1f);
        warAnimator.Play("war bounce");
        cherryFX.SetActive(false);
        firewoksFX.SetActive(false);
        foreach (GameObject coinFX in coinsFX)
            coinFX.SetActive(false);
        stopBt.isEnabled = true;
        if (!SoundManager.Instance.isMusicDisabled)
        {
            SoundManager.Instance.PauseSoundTrack();
            musicFx.Play();
            randomFx.Play();
        }
    }

    public void SetBonus(int p_creditsBonus)
    {
		creditsBonus = p_creditsBonus;
		reward.SetActive (creditsBonus > 0);
		fail.SetActive (creditsBonus == -1);
		creditsAmount.text = creditsBonus.ToString ();
    }

    public void OnStopClicked()
    {
        OnRandom();
        warAnimator.Play("Reward");
        randomFx.Stop();
        musicFx.Stop();
        if (!SoundManager.Instance.isMusicDisabled)
        {
            musicFx.PlayOneShot(stopClip);
        }
        if (creditsBonus == -1)
        {
            cherryFX.SetActive(true);
        }
        else
        {
            firewoksFX.SetActive(true);
        }
        // Coin effects appear 0.3 seconds in; other positive values get fireworks but no coins.
        MonoEx.WaitForSecondsAndDo(this, 0.3f, () =>
        {
            if (creditsBonus == 1)
            {
                coinsFX[0].SetActive(true);
            }
            if (creditsBonus == 5)
            {
                coinsFX[1].SetActive(true);
            }
            if (creditsBonus == 10)
            {
                coinsFX[2].SetActive(true);
            }
        });
        // Disabled so the reveal cannot be started again before the return to the menu.
        stopBt.isEnabled = false;
        MonoEx.WaitForSecondsAndDo(this, 1, () =>
        {
            // Bonuses of 5 or more get the happy sound, -1 the sad one, and 1 or 0 get none.
            if (creditsBonus >= 5)
            {
                SoundManager.Instance.PlaySound(happyClip);
            }
            else if (creditsBonus == -1)
            {
                SoundManager.Instance.PlaySound(sadClip);
            }
        });
        MonoEx.WaitForSecondsAndDo(this, 4.5f, BackToMenu);
    }

    public void OnRandom()
    {
        warAnimator.SetLayerWeight(1, 0f);
    }

    public void BackToMenu()
    {
        GUIManager.Instance.ShowMainMenuNoAnim();
        Hide();
    }
}
