/*
 * Opens the shared help screen from a button and hides the owning panel meanwhile. The close
 * callback shows the panel again.
 */
using UnityEngine;

public class HelpOnClick : MonoBehaviour {
	public UIButton bt;
	HelpScreen helpScreen;
	public BaseCanvas panel;

	void Awake(){
		// Registered in Awake, so the button works even if the bt field was never set in the
		// inspector, since the field is replaced with the UIButton on this object.
		EventDelegate callBack = new EventDelegate(OnBtClicked);
		bt = GetComponent<UIButton>();
		bt.onClick.Add(callBack);
	}

	public void OnBtClicked(){
		if(helpScreen == null)
			helpScreen = (HelpScreen)GUIManager.Instance.canvasDict["HelpScreen"];

		panel.Hide();
		helpScreen.Show();
		helpScreen.SetCallback(OnClose);
	}

	/// <summary>
	/// The help screen's result is ignored; closing always shows the panel again.
	/// </summary>
	void OnClose(bool res){
		panel.Show();
	}
}
