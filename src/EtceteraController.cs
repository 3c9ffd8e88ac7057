using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class EtceteraController : MonoBehaviour
{
    #region Instance

    private static string textTitle;
    private static string textMessage;
    public bool isAmazon;

    private static EtceteraController _Instance;

    public static EtceteraController Instance {
        get {
            return _Instance;
        }
    }

    #endregion

    public string androidAppUrl = "market://details?id=com.pelmemex.fire";

    void Awake()
    {
        _Instance = this;
    }

    void Start()
    {
        textTitle = Localization.Get("Please_Rate");
        textMessage = Localization.Get("Rate_Message");
    }

    int rateCount = 0;

	#region Rate UsR

	public void RateApp(bool scheduled)
	{
        if(ApplicationManager.Instance.isOuya)
        {
            return;
        }

		if( Application.isMobilePlatform ) {

			MobileNativeRateUs dialog = new MobileNativeRateUs(textTitle, textMessage );

            dialog.url = androidAppUrl;
            dialog.OnComplete += OnRatePopUpClose;
			dialog.Start();

            Analytics.CustomEvent("RateAppAsked", new Dictionary<string, object> { { "scheduled", scheduled } });
		}
	}

	void OnRatePopUpClose(MNDialogResult result) {
		// dialog closed
		switch(result) {
		case MNDialogResult.RATED:
            Analytics.CustomEvent("RateApp", new Dictionary<string, object> { { "result", "RATED" } });
            rateCount = -1;
			break;
		case MNDialogResult.REMIND:
            Analytics.CustomEvent("RateApp", new Dictionary<string, object> { { "result", "REMIND" } });
            rateCount =0;
			// remind me later button clicked
			break;
		case MNDialogResult.DECLINED:
			// declined button clicked
            Analytics.CustomEvent("RateApp", new Dictionary<string, object> { { "result", "DECLINED" } });
            rateCount = -1;
			break;
        }

        PlayerPrefs.SetInt("rateApp", rateCount);
	}


    public void ScheduleRateApp()
	{
        PlayerPrefs.SetInt("rateApp", 0);   
	}

    public void CheckScheduledRate()
    {
        rateCount = PlayerPrefs.GetInt("rateApp", 0);
        if (rateCount == -1)
        {
            return;
        }

        rateCount++;
        PlayerPrefs.SetInt("rateApp", rateCount);

        if (rateCount > 3)
        {
            RateApp(true);
        }
    }

	#endregion 

    public void ShowUpdateAppAlert()
    {
        MobileNativeDialog dialog = new MobileNativeDialog("Update Game", "You must update game to play", "Update", "Later");
        dialog.OnComplete += onUpdateDialogClose;

        GUIManager.Instance.Loading.ForceHideLoading();
        GUIManager.Instance.ShowError("Update Game\n\nYou must update game to play", false, OnCloseUpdateAlert);
    }

    private void onUpdateDialogClose(MNDialogResult result) {
                switch(result) {
                case MNDialogResult.YES:
            // first button pressed

            GoToStorePage(false);
            UnityEngine.Application.Quit();
                        break;
                case MNDialogResult.NO:
                        // second button pressed
            UnityEngine.Application.Quit();
                        break;
                }
        }

    private void OnCloseUpdateAlert(bool result)
    {
        UnityEngine.Application.Quit();
    }

    public void GoToStorePage(bool review)
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            AndroidNativeUtility.OpenAppRatingPage(androidAppUrl);
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSNativeUtility.RedirectToAppStoreRatingPage();
        }
        else if(Application.platform == RuntimePlatform.WP8Player)
        {
            #if UNITY_WP8
            PelmeMex.wp8.Util.OpenStorePage();
            #endif
        }

        if (review)
        {
            Analytics.CustomEvent("RateAppAsked", new Dictionary<string, object> { { "scheduled", false } });
        }
    }


    public void ShowPushesAlert()
    {
        string message = "Do you like to receive a pushes notifications?";
        MobileNativeDialog dialog =  new MobileNativeDialog("Notifications", message, "Yes", "No");
        dialog.OnComplete += (result) => { 
                switch(result) {
                    case MNDialogResult.YES:
                            OnPushAccepted(true);
                            break;
                }
        };
    }

    private void OnPushAccepted(bool result)
    {
        if (result)
        {
            PushNotificationsController.Instance.RequestPushRegistration();
        }
    }

    public void ShowGenuineAlert() {
    }
}
