using UnityEngine;
using System.Collections;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

// Start-up: saved credits first, then the main menu, then (with GameSparks available) the
// account: app data, bonus, credits and the virtual goods list; finished is set at the end.
public class GSManager : MonoBehaviour
{
	public static GSManager Instance;
	public CreditsHandler creditsHandler;
	public bool finished;

	void Awake()
	{
		Instance = this;
	}

	IEnumerator Start()
	{
		EtceteraController.Instance.CheckScheduledRate();
		creditsHandler.LoadOfflineUsedCredits();
		creditsHandler.LoadCredits();
		// One frame on, every screen has registered and hidden itself.
		yield return null;
		GUIManager.Instance.ShowMainMenu();
		if (!GS.Available)
		{
			finished = true;
			yield break;
		}
		if (GS.Authenticated)
		{
			ReadAccount();
			yield break;
		}
		new DeviceAuthenticationRequest().Send((response) =>
		{
			CheckErrors(response);
			if (response.HasErrors)
				finished = true;
			else
				ReadAccount();
		});
	}

	void ReadAccount()
	{
		new AccountDetailsRequest().Send((response) =>
		{
			CheckErrors(response);
			if (!response.HasErrors)
			{
				UserManager.instance.ReadAccount(response);
				ReadAppData(response.ScriptData);
				creditsHandler.ReadBonusData(response.ScriptData);
				creditsHandler.ReadCredits(response.VirtualGoods);
				// As with a claimed bonus, the reward screen shows instead of the menu.
				if (creditsHandler.CheckBonus())
					GUIManager.Instance.MainMenu.Hide();
				creditsHandler.LoadVirtualGoods();
				LeaderboardController.Instance.ReadRank();
			}
			finished = true;
		});
	}

	// The script data's "appData" holds the promotion links and the game's latest "version".
	public void ReadAppData(GSData scriptData)
	{
		GSData appData = scriptData.GetGSData("appData");
		if (appData == null)
			return;
		if (appData.ContainsKey("use_default_url"))
			PromotionWidget.Instance.ReadURLs(appData);
		if (appData.ContainsKey("version") && new System.Version(appData.GetString("version")) > new System.Version(Application.version))
			EtceteraController.Instance.ShowUpdateAppAlert();
	}

	// Each error's value names its text, e.g. {"error":"timeout"} shows "error_timeout".
	public void CheckErrors(GSTypedResponse response)
	{
		if (!response.HasErrors)
			return;
		foreach (var error in response.Errors.BaseData)
			GUIManager.Instance.ShowError(Localization.Get("error_" + error.Value));
	}
}
