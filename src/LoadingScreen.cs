using System.Collections.Generic;

// Loading overlay: stays shown until every message shown has been hidden again.
public class LoadingScreen : BaseCanvas
{
	public UILabel messageLB;
	List<string> messages = new List<string>();

	public void ShowLoading(string msg, bool showMessage = true)
	{
		messages.Add(msg);
		messageLB.text = showMessage ? msg : "";
		Show();
	}

	public void HideLoading(string msg)
	{
		messages.Remove(msg);
		if (messages.Count == 0)
			Hide();
	}

	public void ForceHideLoading()
	{
		messages.Clear();
		Hide();
	}
}
