/*
 * Builds share texts from inspector-set templates, replacing "(***)" with the leaderboard's total
 * score and appending the link, then hands them to the Android share intent and the Windows Phone
 * social manager in turn. Each method uses its own template and its own share call.
 */
using UnityEngine;

public class ShareController : MonoBehaviour
{
    public Texture2D _logo;

    public string defaultShareMessage = "Change Share Message Here";
    public string link = "http://www.google.com";
    public string twitterShareMessage = "Change Twitter Share Message Here";
    public string facebookShareMessage = "Change FB Share Message Here";

    private static ShareController _Instance;
    public static ShareController Instance
    {
        get
        {
            return _Instance;
        }
    }

    /// <summary>
    /// Instance is assigned in Start, so it stays null for any caller that runs earlier in the
    /// first frame.
    /// </summary>
    void Start()
    {
        _Instance = this;
    }

    public void Share()
    {
        string message = defaultShareMessage.Replace("(***)", LeaderboardController.Instance.totalScore.ToString());
        // The link is appended once to the shared message, which both platform calls then reuse.
        message = message + " " + link;

        AndroidSocialGate.StartShareIntent("Share", message, _logo, string.Empty);
        WPN_Singletone<WP8SocialManager>.instance.ShareMedia(message, _logo);

    }

    public void FacebookShare()
    {
        string message = facebookShareMessage.Replace("(***)", LeaderboardController.Instance.totalScore.ToString());

        // The last argument is a package-name filter for the Android intent; the Twitter variant
        // passes a different one.
        AndroidSocialGate.StartShareIntent("Share", message + " " + link, _logo, "facebook.katana");
        WPN_Singletone<WP8SocialManager>.instance.FacebookPost(message + " " + link, _logo);
    }

    public void TwitterShare()
    {
        string message = twitterShareMessage.Replace("(***)", LeaderboardController.Instance.totalScore.ToString());

        AndroidSocialGate.StartShareIntent("Share", message + " " + link, _logo, "twi");
        WPN_Singletone<WP8SocialManager>.instance.TwitterPost(message + " " + link, _logo);
    }
}
