/*
 * Fills a track card from localization. Awake finds three labels under the child path "Track
 * Button/Labels" and then calls Setup with the serialized trackType. Setup can be called again for
 * another track, while the mode labels always use the serialized gameMode.
 */
using UnityEngine;
using DG.Tweening;

public class TrackWidget : MonoBehaviour
{
    public UILabel trackName;
    public UILabel gameModeLB;
    public UILabel mapDescription;
    public TrackType trackType;
    public GameMode gameMode;
    public UITexture trackTxt;
    public UITexture trackTypeTxt;
    public Texture2D[] groundTxts;

    void Awake()
    {
        trackName = transform.Find("Track Button/Labels/Map Name").GetComponent<UILabel>();
        gameModeLB = transform.Find("Track Button/Labels/Game Mode").GetComponent<UILabel>();
        mapDescription = transform.Find("Track Button/Labels/Map Desc Label").GetComponent<UILabel>();
        Setup(trackType);
    }

    public void Setup(TrackType p_trackType)
    {
        trackType = p_trackType;
        trackName.text = Localization.Get(trackType.ToString());
        gameModeLB.text = Localization.Get(gameMode.ToString());
        // The description key is the mode name followed by "_Sub".
        mapDescription.text = Localization.Get(gameMode.ToString() + "_Sub");
        // The ground texture is set only when trackTypeTxt is assigned.
        if (trackTypeTxt != null)
        {
            trackTypeTxt.mainTexture = ConvertMapToGroundType();
        }
    }

    private Texture2D ConvertMapToGroundType()
    {
        int index = 0;
        return groundTxts[index];
    }
}
