/*
 * Represents one player slot on the player select screen. Awake finds the child labels and sprites
 * by name; the credits and platform children are optional. Awake then calls Restart to reset the
 * slot to its waiting state: greyed, "Press Start" shown, not ready. Ready switches it to the
 * ready look. SetCredits and SetPlatform fill in the optional parts.
 */
using UnityEngine;

public class PlayerSelectWidget : MonoBehaviour {
	public UILabel statusLB, readyLB, playerName, credits;
	public UISprite grey;
	public GameObject creditCtr;
	public bool ready;
	public bool mouse;
	public int id;
	public TankColor color;
	public UITexture platform;
	private void Awake(){
		statusLB = transform.FindChild("Press Start").GetComponent<UILabel>();
		playerName = transform.FindChild("Label").GetComponent<UILabel>();
		readyLB = transform.FindChild("Ready Label").GetComponent<UILabel>();
		grey = transform.FindChild("Grey").GetComponent<UISprite>();
		Transform ctr = transform.FindChild("Credits Info");
		// Without a "Credits Info" child, credits and creditCtr stay unset, and SetCredits would
		// then fail.
		if(ctr){
			credits = ctr.FindChild("Credits Label WP").GetComponent<UILabel>();
			creditCtr = ctr.gameObject;
		}

		ctr = transform.FindChild("Platform Texture");
		if(ctr){
			platform = ctr.GetComponent<UITexture>();
		}
		Restart();
	}

	/// <summary>
	/// Puts the slot back to its waiting state: greyed, prompt shown, ready and mouse flags
	/// cleared, credits and platform hidden.
	/// </summary>
	public void Restart(){
		grey.enabled = true;
		statusLB.gameObject.SetActive(true);
		readyLB.enabled = false;
		ready = false;
		mouse = false;

		if(creditCtr)
			creditCtr.SetActive(false);

		if(platform)
			platform.gameObject.SetActive(false);
	}

	public void Ready(){
		grey.enabled = false;
		statusLB.gameObject.SetActive(false);
		readyLB.enabled = true;
		ready = true;
	}

	public void SetPlayerName(string pName){
		playerName.text = pName;
	}

	public void SetCredits(int credit){
		credits.text = credit.ToString();
		creditCtr.SetActive(true);
	}

	/// <summary>
	/// Takes a platform name string, such as the name of a Unity RuntimePlatform value.
	/// "WindowsPlayer" loads "DESK_win" and "iOS" loads "MOBILE_apple".
	/// </summary>
	public void SetPlatform(string p_platform){
		switch(p_platform){
				
			case "Android":
				platform.mainTexture = AssetsManager.GetTexture("MOBILE_android");
				break;

			case "OSXEditor" :
			case "OSXWebPlayer" :
			case "OSXPlayer":
			case "OSXDashboardPlayer":
				platform.mainTexture = AssetsManager.GetTexture("DESK_apple");
				break;
				
			case "WindowsEditor" :
			case "WindowsPlayer" :
			case "WindowsWebPlayer":
				platform.mainTexture = AssetsManager.GetTexture("DESK_win");
				break;
				
			case "LinuxPlayer" :
				platform.mainTexture = AssetsManager.GetTexture("DESK_linux");
				break;
				
			case "IPhonePlayer":
			case "iOS":
				platform.mainTexture = AssetsManager.GetTexture("MOBILE_apple");
				break;

			case "OUYA":
				platform.mainTexture = AssetsManager.GetTexture("CONSOLE_ouya");
				break;
		}
		
		// An unknown name leaves the previous texture in place, but the platform icon is still
		// shown.
		platform.gameObject.SetActive(true);
	}
}
