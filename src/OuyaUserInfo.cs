/*
 * Fetches the OUYA gamer's UUID and username through OuyaSDK and keeps them on a static singleton.
 * A request goes out half a second after Start and again whenever UpdateGamerInfo is called; the
 * SDK answers through the listener methods. Only a success stores values and sets infoRetrieved,
 * so callers should check that flag before reading GamerUUID or GamerUserName.
 */
using UnityEngine;
using System.Collections;

public class OuyaUserInfo : MonoBehaviour, OuyaSDK.IRequestGamerInfoListener
{
    public static OuyaUserInfo Instance
    {
        get
        {
            return _Instance;
        }
    }
    static OuyaUserInfo _Instance;

    public string GamerUUID
    {
        get
        {
            return _gamerUUID;
        }
    }

    public string GamerUserName
    {
        get
        {
            return _gamerUserName;
        }
    }

    string _gamerUUID;
    string _gamerUserName;

    public bool infoRetrieved;

    /// <summary>
    /// The most recently woken instance becomes Instance; infoRetrieved starts false until a
    /// success callback arrives.
    /// </summary>
    void Awake()
    {
        _Instance = this;
        infoRetrieved = false;
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        OuyaSDK.requestGamerInfo();

    }

    public void UpdateGamerInfo()
    {
        OuyaSDK.requestGamerInfo();
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Overwrites any earlier values, so a later UpdateGamerInfo refreshes both fields.
    /// </summary>
    public void RequestGamerInfoOnSuccess(OuyaSDK.GamerInfo gamerInfo)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("OuyaFetchGamerInfoOnSuccess");
        }

        _gamerUUID = gamerInfo.uuid;
        _gamerUserName = gamerInfo.username;
        infoRetrieved = true;
    }

    /**
     * This method is fired when the game encountered an error while fetching the gamer info.
     */
    public void RequestGamerInfoOnFailure(int errorCode, string errorMessage)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("OuyaFetchGamerInfoOnFailure");
        }
    }

    /**
     * This method is fired when the user cancels the fetching the gamer info.
     */
    public void RequestGamerInfoOnCancel()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("OuyaFetchGamerInfoOnCancel");
        }
    }
}
