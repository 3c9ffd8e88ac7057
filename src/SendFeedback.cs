/*
 * A button that opens the mail client with a preset subject when sendEmail is set, and the social
 * page otherwise.
 */
using UnityEngine;

public class SendFeedback : MonoBehaviour {
	public bool sendEmail;
	public string subject;

	public void OnClicked(){
		if(sendEmail)
			SendEmail();
		else
			Facebook();
	}

	public void SendEmail(){
		// The subject is escaped so spaces and symbols survive in the URL, with a space becoming
		// %20.
		Application.OpenURL("mailto:feedback@studio.example?subject=" + System.Uri.EscapeDataString(subject));
	}

	public void Facebook(){
		Application.OpenURL("https://social.example/pages/game-page");
	}
}
