/*
 * Shows a cross-promotion banner. Start waits until GSManager.Instance.finished, reuses the cached
 * image when the URL saved in PlayerPrefs matches urlPromotion, and otherwise requests a
 * GameSparks downloadable and fetches its image. ReadURLs chooses urlPromotion from server data
 * and saves it for the next comparison. Showing slides the banner in and logs an analytics event.
 * Closing or clicking slides it out, logs the result, and after three seconds destroys the texture
 * and the tween's object.
 */
using GameSparks.Api.Requests;
using GameSparks.Core;
using System.Collections;
using UnityEngine;

public class PromotionWidget : MonoBehaviour {

	public static PromotionWidget Instance;
	public string urlPromotion;
	public UITexture texture;
	public TweenPosition tween;
	public string imageFileName;
	public bool runOnEditor;
	public bool useDefaultURL;
	string oldUrl;
	Texture2D txt;

	void Awake() { Instance = this; }

	// Use this for initialization
	IEnumerator Start() {
		tween.transform.position = new Vector3(280, 0, 0);

		// In the editor with runOnEditor off, the coroutine ends here, so the banner is never
		// shown.
		if(Application.isEditor && !runOnEditor) 
			yield break;

		// Read before the wait, so this holds the previous save even if ReadURLs overwrites the
		// preference during the wait.
		oldUrl = PlayerPrefs.GetString("urlPromotion");

		while(!GSManager.Instance.finished)
			yield return 0;

		txt = null;

		// The cached image is used only when the URL is unchanged; a different URL forces a new
		// download.
		if(oldUrl == urlPromotion) {
			txt = CacheManager.Instance.GetImage(imageFileName);
		}

		if(txt != null) {
			texture.mainTexture = txt;
			ShowPromotion();
			yield break;
		}

		GetDownloadableRequest downloadRequest = (GetDownloadableRequest) new GetDownloadableRequest().SetShortCode("promoTest");
		// If the response has errors, nothing more happens and the banner stays hidden.
		downloadRequest.Send(
			(obj) => {
				if (!obj.HasErrors) {
					StartCoroutine(DownloadImage(obj.Url));
				}
			}
			);
	}

	public void ReadURLs(GSData gSData) {
		useDefaultURL = gSData.GetBoolean("use_default_url").Value;
		if(useDefaultURL) {
			urlPromotion = gSData.GetString("default_url");
		} else {
			// The default URL is the fallback; a matching platform check below overrides it, e.g.
			// on Android the "android" value replaces it.
			urlPromotion = gSData.GetString("default_url");

			if (Application.platform == RuntimePlatform.Android)
				urlPromotion = gSData.GetString("android");

			if (Application.platform == RuntimePlatform.IPhonePlayer)
				urlPromotion = gSData.GetString("iOS");

			if (Application.platform == RuntimePlatform.WP8Player)
				urlPromotion = gSData.GetString("wp8");

			if (Application.platform == RuntimePlatform.WindowsPlayer)
				urlPromotion = gSData.GetString("windows");

			if (Application.platform == RuntimePlatform.OSXPlayer )
				urlPromotion = gSData.GetString("mac");
		}

		PlayerPrefs.SetString("urlPromotion", urlPromotion);
	}

	/// <summary>
	/// The texture is created without mipmaps, and the raw bytes are cached under imageFileName.
	/// ShowPromotion runs even after an error.
	/// </summary>
	IEnumerator DownloadImage(string url) {
		WWW www = new WWW(url);
		yield return www;

		if (string.IsNullOrEmpty(www.error)) {
			txt = new Texture2D(www.texture.width, www.texture.height, www.texture.format, false);
			www.LoadImageIntoTexture(txt);
			texture.mainTexture = txt;
			CacheManager.Instance.SaveImage(imageFileName, www.bytes);
		} else {
			Debug.LogError(www.error);
		}

		ShowPromotion();

		www.Dispose();
	}
		
	void ShowPromotion() {
		tween.PlayForward();
		UnityEngine.Analytics.Analytics.CustomEvent("Cross Promotion", new System.Collections.Generic.Dictionary<string, object> {
			{ "show", "show" }
		});
	}

	public void OnCloseClicked() {
		tween.PlayReverse();
		// The analytics key shows which URL mode produced the result.
		if(useDefaultURL) {
			UnityEngine.Analytics.Analytics.CustomEvent("Cross Promotion", new System.Collections.Generic.Dictionary<string, object> {
				{ "result", "CLOSED" }
			});
		} else {
			UnityEngine.Analytics.Analytics.CustomEvent("Cross Promotion", new System.Collections.Generic.Dictionary<string, object> {
				{ "result_store_link", "CLOSED" }
			});
		}
		CleanUp();
	}


	public void OnBannerClicked() {
		tween.PlayReverse();
		if(useDefaultURL) {
			UnityEngine.Analytics.Analytics.CustomEvent("Cross Promotion", new System.Collections.Generic.Dictionary<string, object> {
				{ "result", "CLICKED" }
			});
		} else {
			UnityEngine.Analytics.Analytics.CustomEvent("Cross Promotion", new System.Collections.Generic.Dictionary<string, object> {
				{ "result_store_link", "CLICKED" }
			});
		}

		// WP8 store links open through a platform helper; other cases use OpenURL.
		if(useDefaultURL) {
			Application.OpenURL(urlPromotion);
		} else if (Application.platform == RuntimePlatform.WP8Player) {
			BuildAndRun.wp8.Util.OpenOtherAppStorePage (urlPromotion);
		} else {
			Application.OpenURL(urlPromotion);
		}
		CleanUp();
	}

	/// <summary>
	/// Destroying the tween's object means this widget cannot be shown again.
	/// </summary>
	void CleanUp() {
		MonoEx.WaitForSecondsAndDo(this, 3, () => {
			Destroy(txt);
			
			Destroy(tween.gameObject);
		});
	}

}
