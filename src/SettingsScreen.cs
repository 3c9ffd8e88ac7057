/*
 * Settings menu. Start copies the sound and music state into the toggles and hides the push toggle
 * outside mobile. Show syncs the push toggle and, after a short delay, lays out the table and sets
 * up controller focus. The name, safe area and how-to-play screens hide this one and reopen it
 * through callbacks. Credits and back hand off to other screens without a callback.
 */
using UnityEngine;
using System.Collections;

public class SettingsScreen : BaseCanvas
{
	public UIToggle pnToggle;
	public UIToggle soundToggle;
	public UIToggle musicToggle;
	public UITable grid;

	public bool pnEnabled;

	public override void Start()
		{
			base.Start();
			musicToggle.startsActive = !SoundManager.Instance.isMusicDisabled;
			soundToggle.startsActive = !SoundManager.Instance.isSoundFXDisabled;
			if (ApplicationManager.Instance.isMobile == false)
			{
				pnToggle.gameObject.SetActive(false);
			}
		}

	void Update()
	{
		if (panel.enabled && Input.GetKeyDown(KeyCode.Escape))
		{
		}
	}

	public override void Show()
		{
			base.Show();
			pnToggle.value = PushNotificationsController.Instance.pushEnabled;
			StartCoroutine(Select());
			noAnimation = true;
		}

	public override void Hide()
		{
			base.Hide();
		}

	private IEnumerator Select()
	{
		yield return new WaitForSeconds(0.1f);
		grid.Reposition();
		// Handheld devices other than Ouya keep touch input; every other device switches to the
		// controller scheme and focuses the sound toggle.
		if (SystemInfo.deviceType == DeviceType.Handheld && ApplicationManager.Instance.isOuya == false)
		{
			yield break;
		}
		UICamera.currentScheme = UICamera.ControlScheme.Controller;
		UICamera.selectedObject = soundToggle.gameObject;
	}

	public void OnBackToMenuClicked()
	{
		noAnimation = false;
		Hide();
		GUIManager.Instance.MainMenu.Show();
	}

	public void OnSoundClicked()
	{
		SoundManager.Instance.ToggleSoundFX(SoundManager.Instance.isSoundFXDisabled);
	}

	public void OnMusicClicked()
	{
		SoundManager.Instance.ToggleMusic(SoundManager.Instance.isMusicDisabled);
	}

	public void OnPushClicked()
	{
		Debug.Log("OnPushClicked");
		// The new state is the opposite of the controller's current one: turning on requests
		// registration, turning off mutes.
		pnEnabled = !PushNotificationsController.Instance.pushEnabled;
		if (pnEnabled)
		{
			PushNotificationsController.Instance.RequestPushRegistration();
		}
		else
		{
			PushNotificationsController.Instance.Mute();
		}
	}

	public void OnBrazil()
	{
		Localization.language = "Port-Br";
		// Each language button sets the language and then asks GUIManager to apply it.
		GUIManager.Instance.HandleCultureInfo();
	}

	public void OnEnglish()
	{
		Localization.language = "English";
		GUIManager.Instance.HandleCultureInfo();
	}

	public void OnChangeName()
	{
		ChangeNameDialog baseDialog = GUIManager.Instance.canvasDict["ChangeNameDialog"] as ChangeNameDialog;
		baseDialog.SetCallback(OnChangeLanguageResult);
		baseDialog.animSide = AnimSide.UpInOut;
		baseDialog.Show();
		Hide();
	}

	public void OnChangeLanguageResult(bool result)
	{
		Show();
		ChangeNameDialog baseDialog = GUIManager.Instance.canvasDict["ChangeNameDialog"] as ChangeNameDialog;
		// Clears the callback so later uses of the name dialog do not reopen this screen.
		baseDialog.SetCallback(null);
	}

	public void OnSafeArea()
	{
		Hide();
		GUIManager.Instance.SafeArea.SetCallback(OnSafeAreaResult);
		GUIManager.Instance.SafeArea.Show();
	}

	public void OnSafeAreaResult(bool result)
	{
		Show();
	}

	public void OnRedeemClicked()
	{
	}

	public void OnHowToPlayClicked()
	{
		Hide();
		GUIManager.Instance.HowToPlay.SetCallback(delegate(bool obj)
		{
			Show();
		});
		GUIManager.Instance.HowToPlay.Show();
	}

	public void OnCreditsClicked()
	{
		UnityEngine.Analytics.Analytics.CustomEvent("UI", new System.Collections.Generic.Dictionary<string, object>() { { "clicked", "Credits" } });
		Hide();
		GUIManager.Instance.Credits.Show();
	}
}
