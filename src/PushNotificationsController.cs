using UnityEngine;

// Push switch kept in PlayerPrefs; local notifications are only logged on this platform.
public class PushNotificationsController : MonoBehaviour
{
	public static PushNotificationsController Instance;
	public bool pushEnabled;

	void Awake()
	{
		Instance = this;
		pushEnabled = PlayerPrefs.GetInt("pushEnabled", 0) == 1;
	}

	void Start()
	{
		// The push alert is offered once, at the first start on mobile.
		if (ApplicationManager.Instance.isMobile && PlayerPrefs.GetInt("pushAsked", 0) == 0)
		{
			PlayerPrefs.SetInt("pushAsked", 1);
			EtceteraController.Instance.ShowPushesAlert();
		}
	}

	public void RequestPushRegistration()
	{
		SetPush(true);
	}

	public void Mute()
	{
		SetPush(false);
	}

	void SetPush(bool enable)
	{
		pushEnabled = enable;
		PlayerPrefs.SetInt("pushEnabled", enable ? 1 : 0);
		PlayerPrefs.Save();
		Debug.Log("Push notifications " + (enable ? "on" : "off"));
	}

	public void NextBonus(int seconds)
	{
		Schedule("Next bonus", seconds);
	}

	public void NextBonusLimit(int seconds)
	{
		Schedule("Bonus limit", seconds);
	}

	public void AwayBonus(int seconds)
	{
		Schedule("Away bonus", seconds);
	}

	void Schedule(string notification, int seconds)
	{
		if (pushEnabled)
			Debug.Log("Local notification \"" + notification + "\" in " + seconds + " s");
	}
}
