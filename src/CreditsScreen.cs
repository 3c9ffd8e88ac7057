/*
 * The back button and the Escape key both hide the credits panel and return to the settings
 * screen.
 */
using UnityEngine;

public class CreditsScreen : BaseCanvas
{

    public void OnBackClicked()
    {
        Hide();
        GUIManager.Instance.Settings.Show();
    }

    private void Update()
    {
        if (panel.enabled && Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackClicked();
        }
    }
}
