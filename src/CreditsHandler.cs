/*
 * Tracks the player's credit balance against a GameSparks backend and keeps a locally saved copy
 * for offline play. Server responses reach ReadCredits, OnWonCreditResponse or
 * ConsumeOffLineCredits, which set Credits; its setter refreshes the main-menu display.
 * SaveCredits stores both the balance and the count of credits spent offline. While offline,
 * ConsumeCredit only decrements locally and counts the spend, and the next ReadCredits sends that
 * count to the server in one request. ReadBonusData caches the daily bonus and schedules
 * notifications, CheckBonus later displays it, and the three reward methods share the
 * showWonMessage flag and the oldCredits snapshot that OnWonCreditResponse reads.
 */
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class CreditsHandler : MonoBehaviour
{
    /// <summary>
    /// Filled by ParseVirtualGoods: maps each good's short code to its Currency1Cost.
    /// </summary>
    public Dictionary<string, int> virtualGoods = new Dictionary<string, int>();

    public int rewardCount;
    public int oldCredits;

    private int _credits;

    public int Credits
    {
        get
        {
            return _credits;
        }
        // Every assignment, including those made inside server callbacks, redraws the main-menu
        // credit counter, so GUIManager and its MainMenu must exist before any credit value is
        // set.
        set
        {
            _credits = value;
            GUIManager.Instance.MainMenu.UpdateCredits();
        }
    }

    private int _daysInRow;
    public int DaysInRow
    {
        get { return _daysInRow; }
    }

    private int _creditsBonus;
    public int CreditsBonus
    {
        get { return _creditsBonus; }
        set { _creditsBonus = value; }
    }
    private int _offlineUsedCredtis;

    public void ReadBonusData(GSData scriptData)
    {
        if (scriptData.ContainsKey("daysInARow"))
        {
            _daysInRow = (int)scriptData.GetInt("daysInARow");
        }

        // If both "bonus" and "bonusAway" are present, the away value is read second and replaces
        // the first in _creditsBonus.
        if (scriptData.ContainsKey("bonus"))
        {

            _creditsBonus = (int)scriptData.GetInt("bonus");
            Analytics.CustomEvent("War Machine", new Dictionary<string, object>
            {
                { "credits", _creditsBonus.ToString() }
            });

            if (Debug.isDebugBuild)
            {
                Debug.LogWarning(_creditsBonus);
            }
        }

        if (scriptData.ContainsKey("bonusAway"))
        {
            _creditsBonus = (int)scriptData.GetInt("bonusAway");
            Analytics.CustomEvent("War Machine", new Dictionary<string, object>
            {
                { "credits_away", _creditsBonus.ToString() }
            });

            if (Debug.isDebugBuild)
            {
                Debug.LogWarning("bonusAway " + _creditsBonus);
            }
        }

        // "lastLogin" is taken as Unix seconds, and "dayTime" is added to it to get the next bonus
        // moment; e.g. lastLogin 1000 and dayTime 86400 give epoch+87400 s, and the remaining
        // TimeSpan, which is negative if that moment has passed, goes to the bonus widget.
        if (scriptData.ContainsKey("lastLogin"))
        {
            int dayStart = (int)scriptData.GetInt("lastLogin");

            DateTime now = DateTime.UtcNow;

            DateTime dayStartTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dayStartTime = dayStartTime.AddSeconds(dayStart);

            int dayTimeLeft = (int)scriptData.GetInt("dayTime");

            DateTime nextBonusDate = dayStartTime.AddSeconds(dayTimeLeft);

            TimeSpan diffrence = nextBonusDate - now;

            BonusWidget.instance.SetNextBonus(diffrence);
            PushNotificationsController.Instance.NextBonus(dayTimeLeft);
            // dayTimeLeft is reused here: after the bonus time it holds "timeLimit" and then
            // "awayTimeBonus", each passed unchanged to its own notification method.
            dayTimeLeft = (int)scriptData.GetInt("timeLimit");
            PushNotificationsController.Instance.NextBonusLimit(dayTimeLeft);
            dayTimeLeft = (int)scriptData.GetInt("awayTimeBonus");
            PushNotificationsController.Instance.AwayBonus(dayTimeLeft);

        }
    }

    public void ConsumeCredit()
    {
        // When offline, the spend is applied locally and counted in _offlineUsedCredtis so that
        // ReadCredits can later settle it with the server.
        if (GS.Available == false || GS.Authenticated == false)
        {
            _offlineUsedCredtis++;
            Credits--;
            SaveCredits();
            return;
        }

        ConsumeVirtualGoodRequest request = new ConsumeVirtualGoodRequest();
        request.SetQuantity(1);
        request.SetShortCode(TagLayerEnum.creditsItem);
        request.Send((response) =>
        {
            if (response.HasErrors)
            {
                // On an "INSUFFICIENT" quantity error the local balance is forced to 0; other
                // errors leave it unchanged.
                if (response.Errors.GetString("qty") == "INSUFFICIENT")
                {
                    Credits = 0;
                }
            }
            else
            {
                // After a successful consume, the balance is re-read from account details rather
                // than decremented locally.
                new GameSparks.Api.Requests.AccountDetailsRequest().Send((obj)=> 
                {
                    ReadCredits(obj.VirtualGoods);
                });
            }
        });
    }

    public void FinishCampaign() 
    {
        showWonMessage = false;
        LogEventRequest_finishCampaign request = new LogEventRequest_finishCampaign();
        // oldCredits is captured before sending so the coin animation can run from the pre-reward
        // value to the server's new total.
        oldCredits = _credits;
        request.Send(OnWonCreditResponse);

        Analytics.CustomEvent("Credits", new Dictionary<string, object>
        {
            { "type", "campaign" }
        });
    }

    public void RewardV4VC() 
    {
        showWonMessage = true;
        LogEventRequest_videoReward request = new LogEventRequest_videoReward();
        oldCredits = _credits;
        request.Send(OnWonCreditResponse);

        Analytics.CustomEvent("Credits", new Dictionary<string, object>
        {
            { "type", "v4vc" }
        });
    }

    public void WonOnline()
    {
        showWonMessage = false;
        // Sends the same event as FinishCampaign; only the analytics type differs.
        LogEventRequest_finishCampaign request = new LogEventRequest_finishCampaign();
        oldCredits = _credits;
        request.Send(OnWonCreditResponse);

        Analytics.CustomEvent("Credits", new Dictionary<string, object>
        {
            { "type", "online" }
        });
    }

    private bool showWonMessage;

    private void OnWonCreditResponse(LogEventResponse obj) 
    {
        if (!obj.HasErrors)
        {
            // The balance changes only when the server reports addCreditsResult true; errors or a
            // missing key leave credits and the UI untouched.
            if (obj.ScriptData.ContainsKey("addCreditsResult"))
            {
                bool result = (bool)obj.ScriptData.GetBoolean("addCreditsResult");

                if (result)
                {
                    Credits = (int)obj.ScriptData.GetInt("credits");
                    GUIManager.Instance.MainMenu.ShowCoinsAnim(0, oldCredits, _credits);
                    if (showWonMessage)
                        GUIManager.Instance.ShowError("You won a credit");
                }
            }
        }
       
    }

    public bool HasCredits()
    {
        return _credits >= 1;
    }

    /// <summary>
    /// A null payload or a missing credits item sets the balance to 0. Pending offline spends are
    /// then sent, and ConsumeOffLineCredits saves only after the server accepts them; with nothing
    /// pending, the new balance is saved at once.
    /// </summary>
    public void ReadCredits(GSData virtualGoods) 
    {
        if (virtualGoods != null && virtualGoods.ContainsKey(TagLayerEnum.creditsItem))
        {
            Credits = (int)virtualGoods.GetInt(TagLayerEnum.creditsItem);
        }
        else
        {
            Credits = 0;
        }

        if (_offlineUsedCredtis > 0)
        {
            ConsumeOffLineCredits();
        }
        else
        {
            SaveCredits();
        }
    }

    public bool CheckBonus() 
    {
        // Assumes the bonus is already included in _credits, so the animation runs from _credits -
        // bonus up to _credits; e.g. credits 12 and bonus 5 animate from 7 to 12 with tier 4. A
        // bonus of 1 gives tier 0, 2–4 give -1. _creditsBonus is not cleared, so repeated calls
        // show it again.
        if (_creditsBonus != 0)
        {
            GUIManager.Instance.Reward.SetBonus(_creditsBonus);
            GUIManager.Instance.Reward.Show();

            int tier = -1;
            if (_creditsBonus == 1)
            {
                tier = 0;
            }
            else if (_creditsBonus >= 5)
            {
                tier = 4;
            }

            GUIManager.Instance.MainMenu.ShowCoinsAnim(tier, _credits - _creditsBonus, _credits);

            return true;
        }

        return false;
    }

    private void SaveCredits() 
    {
        SecurePlayerPrefs.SetString("credits", Credits.ToString(), "CREDITS_PREFS_SECRET");
        SecurePlayerPrefs.SetString("_offlineUsedCredtis", _offlineUsedCredtis.ToString(), "OFFLINE_CREDITS_PREFS_SECRET");
    }

    public void LoadCredits()
    {
        // An empty or missing stored value leaves Credits as it is; a value that does not parse
        // sets it to 0, because TryParse writes 0 on failure.
        string creditsString = SecurePlayerPrefs.GetString("credits", "CREDITS_PREFS_SECRET");
        if (!string.IsNullOrEmpty(creditsString))
        {
            int creditCount = 0;
            int.TryParse(creditsString, out creditCount);
            Credits = creditCount;
        }
    }

    public void LoadOfflineUsedCredits()
    {
        string creditsString = SecurePlayerPrefs.GetString("_offlineUsedCredtis", "OFFLINE_CREDITS_PREFS_SECRET");
        if (!string.IsNullOrEmpty(creditsString))
        {
            int creditCount = 0;
            int.TryParse(creditsString, out creditCount);
            _offlineUsedCredtis = creditCount;
        }
    }

    private void ConsumeOffLineCredits()
    {
        // The whole offline count goes in one request. On success the server total replaces
        // Credits and the counter resets; on failure the counter is kept, so the next ReadCredits
        // retries it.
        GameSparks.Api.Requests.LogEventRequest_ConsumeCredits request = new GameSparks.Api.Requests.LogEventRequest_ConsumeCredits();
        request.Set_creditAmount(_offlineUsedCredtis);
        request.Send((response)=> 
        {
            if (!response.HasErrors)
            {
                Credits = (int)response.ScriptData.GetInt("credits");
                _offlineUsedCredtis = 0;
                SaveCredits();
            }
        });
    }

    public void LoadVirtualGoods()
    {
        new GameSparks.Api.Requests.ListVirtualGoodsRequest().Send((obj)=>
        {
            if (!obj.HasErrors)
            {
                ParseVirtualGoods(obj);
            }
        });
    }

    private void ParseVirtualGoods(ListVirtualGoodsResponse obj) 
    {
        // Rebuilt from scratch on each response; Dictionary.Add throws if the list holds the same
        // short code twice.
        virtualGoods.Clear();
        foreach (ListVirtualGoodsResponse._VirtualGood goodItem in obj.VirtualGoods)
	    {
            virtualGoods.Add(goodItem.ShortCode, (int)goodItem.Currency1Cost);
	    }
    }
}
