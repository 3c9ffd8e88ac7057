/*
 * A dialog that registers with GUIManager on Start. When OK is pressed it hides, reports false to
 * the callback set by its caller, and then saves PlayerPrefs.
 */
using UnityEngine;
using System;

public class SafeAreaDialog : BaseDialog
{
    private Action<bool> _callback;

    public override void Start()
    {
        CheckAnimName();
        GUIManager.Instance.Register(this);
        ReadSafeArea();
    }

	public void ReadSafeArea()
	{
	}

    public override void Show()
    {
        base.Show();
        enabled = true;
    }

    public override void Hide()
    {
        base.Hide();
        enabled = false;
    }

    public void SetCallback(Action<bool> callback)
    {
        _callback = callback;
    }

    public void OnOkClicked()
    {
        Hide();
        if (_callback != null)
        {
            _callback(false);
        }
        PlayerPrefs.Save();
    }
}
