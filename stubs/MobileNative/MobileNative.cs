// Stand-in for the mobile native plugins (dialogs, rate-us, store pages, share sheets): dialogs kept and answered by the start or a test, the rest logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MNDialogResult { CLOSED, YES, NO, RATED, REMIND, DECLINED }

public abstract class MNPopup
{
	public string title, message;
	public event Action<MNDialogResult> OnComplete;

	// Stand-in only: the dialogs shown, oldest first.
	public static List<MNPopup> shown = new List<MNPopup>();

	protected void Show()
	{
		shown.Add(this);
		Debug.Log("Dialog: " + title + " - " + message);
	}

	// Stand-in only: the user answers the last dialog shown.
	public static void Answer(MNDialogResult result)
	{
		var last = shown[shown.Count - 1];
		shown.RemoveAt(shown.Count - 1);
		// Rating takes the user to the store page the dialog was given.
		if (last is MobileNativeRateUs rate && result == MNDialogResult.RATED) Application.OpenURL(rate.url);
		if (last.OnComplete != null) last.OnComplete(result);
	}
}

public class MobileNativeDialog : MNPopup
{
	public MobileNativeDialog(string title, string message, string yes, string no)
	{
		this.title = title;
		this.message = message;
		Show();
	}
}

public class MobileNativeRateUs : MNPopup
{
	public string url;
	public MobileNativeRateUs(string title, string message)
	{
		this.title = title;
		this.message = message;
	}
	public void Start() { Show(); }
}

public static class AndroidNativeUtility
{
	public static void OpenAppRatingPage(string url) { Debug.Log("Store page: " + url); }
}

public static class IOSNativeUtility
{
	public static void RedirectToAppStoreRatingPage() { Debug.Log("Store page: App Store rating"); }
}

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
	{
		Debug.Log("Share (" + (packageNamePattern == "" ? "any" : packageNamePattern) + "): " + message);
	}
}

public class WPN_Singletone<T> where T : new()
{
	public static readonly T instance = new T();
}

public class WP8SocialManager
{
	public void ShareMedia(string text, Texture2D logo) { Debug.Log("WP8 share: " + text); }
	public void FacebookPost(string text, Texture2D logo) { Debug.Log("WP8 Facebook: " + text); }
	public void TwitterPost(string text, Texture2D logo) { Debug.Log("WP8 Twitter: " + text); }
}
