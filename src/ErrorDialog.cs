using UnityEngine;
using System;

public class ErrorDialog : BaseDialog
{
	public UILabel titleLB;
	public UILabel messageLB;
	public UILabel yesLB;
	public UILabel noLB;
	public GameObject noBt;
	Action<bool> _callback;

	// An empty no text hides the no button. Any earlier callback is dropped; SetCallback follows.
	public void SetError(string msg, string title, string yes, string no)
	{
		messageLB.text = msg;
		titleLB.text = title;
		yesLB.text = yes;
		noLB.text = no;
		noBt.SetActive(!string.IsNullOrEmpty(no));
		_callback = null;
		Show();
	}

	public void SetCallback(Action<bool> callback)
	{
		_callback = callback;
	}

	public void OnYesClicked()
	{
		Close(true);
	}

	public void OnNoClicked()
	{
		Close(false);
	}

	// The callback runs once; it is cleared before it runs, so it may open the dialog again.
	void Close(bool result)
	{
		Hide();
		Action<bool> callback = _callback;
		_callback = null;
		if (callback != null)
			callback(result);
	}
}
