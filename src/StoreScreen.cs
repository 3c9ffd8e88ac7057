/*
 * Store screen. Start sets up the ads service on supported platforms, with a log level chosen by
 * build type and an ID for each platform. The pack buttons call Purchase with indexes 0 to 2,
 * which finds a store once and reports through OnFinishPurchase. The watch button plays a rewarded
 * video and grants credits only when it finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class StoreScreen : BaseCanvas
{
    public Animator generalAnim;
    public Animator ballonAnim;
    public List<StoreButton> storeBts;

    private BaseStore store;
    private int currentProdId;

    public override void Start()
    {
        base.Start();
        if (Advertisement.isSupported)
        {
            if (Debug.isDebugBuild)
            {
                Advertisement.debugLevel = Advertisement.DebugLevel.INFO;
            }
            else
            {
                Advertisement.debugLevel = Advertisement.DebugLevel.ERROR;
            }
            if (Application.platform == RuntimePlatform.Android && ApplicationManager.Instance.isOuya == false)
            {
                Advertisement.Initialize("ANDROID_GAME_ID");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Advertisement.Initialize("IOS_GAME_ID");
            }
        }
    }

    public override void Show()
    {
        base.Show();
        ballonAnim.enabled = generalAnim.enabled = true;
        MonoEx.WaitForSecondsAndDo(this, 1, () =>
        {
            generalAnim.Play("general");
        });
        foreach (StoreButton bt in storeBts)
        {
            bt.UpdateAmount();
        }
        ballonAnim.Play("ballon general");
    }

    public void SetupProduct(string sKU, string price)
    {
        // An SKU with no matching button is ignored.
        StoreButton bt = storeBts.Find(obj => obj.productId.Equals(sKU));
        if (bt)
        {
            bt.Setup(price);
        }
    }

    void Purchase(int i)
    {
        currentProdId = i;
        // The first enabled store in ApplicationManager is cached; if none is enabled, Purchase
        // does nothing.
        if (store == null)
        {
            CheckStore();
        }
        if (store != null)
        {
            GUIManager.Instance.Loading.ShowLoading("Purchasing", false);
            store.BuyResult = OnFinishPurchase;
            store.Purchase(currentProdId);
        }
    }

	void CheckStore()
	{
		foreach (BaseStore pack in ApplicationManager.Instance.stores)
		{
					if (pack.storeEnabled)
					{
						store = pack;
						break;
					}
		}
	}

	void OnFinishPurchase(bool obj, int oldCredits, int credits)
	{
		GUIManager.Instance.Loading.HideLoading("Purchasing");
		if (obj)
		{
			// On success the coins animation gets the pack number, one more than the index: pack
			// index 2 shows as 3.
			GUIManager.Instance.MainMenu.ShowCoinsAnim(currentProdId + 1, oldCredits, credits);
		}
	}

    public void OnPack1Clicked()
    {
        Purchase(0);
    }

    public void OnPack2Clicked()
    {
        Purchase(1);
    }

    public void OnPack3Clicked()
    {
        Purchase(2);
    }

    public void OnWatchClicked()
    {
        if (ApplicationManager.Instance.isOuya)
        {
            return;
        }
        if (Advertisement.isSupported == false)
        {
            GUIManager.Instance.ShowError(Localization.Get("error_VideoNotSupported"));
            return;
        }
        if (Advertisement.IsReady("rewardedVideoZone") == false)
        {
            GUIManager.Instance.ShowError(Localization.Get("v4vc"));
            return;
        }
        ShowOptions options = new ShowOptions();
        options.resultCallback += HandleAction;
        Advertisement.Show("rewardedVideoZone", options);
    }

    void HandleAction(ShowResult obj)
    {
        // Skipped or failed videos give no reward.
        if (obj == ShowResult.Finished)
        {
            GSManager.Instance.creditsHandler.RewardV4VC();
        }
    }

    public void OnBackClicked()
    {
        GUIManager.Instance.ShowMainMenu();
        Hide();
    }

    void aic()
    {
        generalAnim.Play("general");
    }
}
