using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class EveryplayController : MonoBehaviour
{
    #region Instance
    private static EveryplayController _Instance;
    public bool shouldRec = false;

    public static EveryplayController Instance {
        get {
            return _Instance;
        }
    }
    #endregion

    #region Public Methods

    private bool hasVideo = false;

    private void Awake()
    {
        _Instance = this;

        hasVideo = false;

        if (ApplicationManager.Instance.isOuya)
        {
            this.enabled = false;
        }

        GetComponent<EveryplayThumbnailPool>().enabled = this.enabled;
    }
    
    private IEnumerator Start()
    {
        #if UNITY_IPHONE || UNITY_ANDROID
        Everyplay.Initialize();
        #endif

        int rec = PlayerPrefs.GetInt("Everyplay_Rec", 0);

        ShouldRec = rec == 1;

        yield return new WaitForSeconds(0.9f);  

        Everyplay.RecordingStarted += new Everyplay.RecordingStartedDelegate(RecordingStarted);
        Everyplay.RecordingStopped += new Everyplay.RecordingStoppedDelegate(RecordingStopped);
        Everyplay.UploadDidComplete += new Everyplay.UploadDidCompleteDelegate(UploadDidComplete);
        
        Everyplay.ReadyForRecording += new Everyplay.ReadyForRecordingDelegate(Everyplay_ReadyForRecording);
        
        GameController.onMatchStarted += GameController_onMatchStarted;
        GameController.onWaitClickFinished += GameController_onWaitClickFinished;
    }
    
    
    public void ResetVideo() {
        Everyplay.StopRecording();
        Instance.hasVideo = false;
    }
    
    private void Everyplay_ReadyForRecording(bool enabled) {
        if (Debug.isDebugBuild) {
            Debug.LogError("Everyplay_ReadyForRecording " + enabled);
        }
    }
    
    void GameController_onWaitClickFinished()
    {
        if (Everyplay.IsRecording())
        {
            Everyplay.StopRecording();
        }
    }
    
    void GameController_onMatchStarted()
    {
        if (ShouldRec && Everyplay.IsRecordingSupported())
        {   
            Debug.LogWarning("Rec " + Everyplay.IsRecording());
            
            if (!Everyplay.IsRecording())
            {
                Everyplay.StartRecording();
            }
        }
    }
    
    private void RecordingStarted()
    {
        hasVideo = false;
    }
    
    private void RecordingStopped()
    {
        hasVideo = true;
    }
    
    private void UploadDidComplete(int videoId)
    {
        hasVideo = false;
    }
    
    public bool ShouldRec {
        get {
            return shouldRec;
        }
        set {
            shouldRec = value;
            PlayerPrefs.SetInt("Everyplay_Rec", shouldRec ? 1 : 0);
        }
    }
    
    public bool HasVideo {
        get {
            return hasVideo;
        }
    }
    #endregion
}
