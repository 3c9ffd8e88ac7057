/*
 * Forwards general, Twitter and Facebook share clicks to ShareController.Instance.
 */
using UnityEngine;

public class ShareWidget : MonoBehaviour {

	public void OnShareClicked () {
		ShareController.Instance.Share();
	}
	
	public void OnTwitterClicked () {
		ShareController.Instance.TwitterShare();
	}
	
	public void OnFacebookClicked () {
		ShareController.Instance.FacebookShare();
	}

}
