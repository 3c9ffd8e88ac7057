/*
 * A modal dialog that, while shown, disables the key bindings of every other active canvas and
 * restores them on hide; OK or Escape closes it and notifies an optional callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;

public class HowToPlayDialog : BaseCanvas
{
    private Action<bool> _callback;

    List<UIKeyBinding> keyBindinds = new List<UIKeyBinding>();

    public override void Show()
    {
        base.Show();
        // Cleared first so Hide re-enables exactly the bindings this showing disabled, not
        // leftovers from earlier showings.
        keyBindinds.Clear();
        foreach (BaseCanvas obj in GUIManager.Instance.activeCanvas)
        {
            if (obj == this)
                continue;
            keyBindinds.AddRange(obj.panel.GetComponentsInChildren<UIKeyBinding>());
            if (keyBindinds != null)
            {
                foreach (UIKeyBinding currButton in keyBindinds)
                    currButton.enabled = false;
            }
        }
    }

    public override void Hide()
    {
        base.Hide();
        if (keyBindinds != null)
        {
            foreach (UIKeyBinding currButton in keyBindinds)
                currButton.enabled = true;
        }
    }


    public void SetCallback(Action<bool> callback)
    {
        _callback = callback;
    }

    public void OnOkClicked()
    {
        Hide();

        // Hide runs first, so other canvases regain their keys before the callback, which always
        // receives false.
        if (_callback != null)
            _callback(false);
    }

    void Update()
    {
        // Escape acts as OK only while the panel is enabled, so a hidden dialog ignores it.
        if (panel.enabled && Input.GetKeyDown(KeyCode.Escape))
            OnOkClicked();
    }
}
