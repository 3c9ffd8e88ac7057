/*
 * Holds the screens by field and every registered canvas by name, opens the main menu with or
 * without animation, shows errors through the one error dialog, and sets the culture from the
 * localization language on wake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class GUIManager : MonoBehaviour
{
	public static GUIManager Instance;

	public OuyaMainMenuScreen MainMenu;
	public CampaignScreen Campaign;
	public HUDScreen HUD;
	public LoadingScreen Loading;
	public ErrorDialog errorDialog;
	public LeaderboardScreen Leaderboard;
	public SettingsScreen Settings;
	public CreditsScreen Credits;
	public HowToPlayDialog HowToPlay;
	public SafeAreaDialog SafeArea;
	public RewardScreen Reward;
	public PlayerSelectionScreen PlayerSelection;
	public TrackSelectionScreen TrackSelection;
	public EndGameScreen EndGame;

	// Every registered canvas by its GameObject's name, e.g. "ChangeNameDialog".
	public Dictionary<string, BaseCanvas> canvasDict = new Dictionary<string, BaseCanvas>();
	// The canvases shown now.
	public List<BaseCanvas> activeCanvas = new List<BaseCanvas>();

	void Awake()
	{
		Instance = this;
		HandleCultureInfo();
	}

	public void Register(BaseCanvas canvas)
	{
		// A later canvas with the same name replaces the earlier one in the dictionary.
		canvasDict[canvas.gameObject.name] = canvas;
	}

	public void ShowError(string msg, bool showNo = false, Action<bool> callback = null)
	{
		// Without showNo the no text is empty, which hides the no button; SetCallback must follow
		// SetError, as SetError clears the callback.
		errorDialog.SetError(msg, Localization.Get("error_title"), Localization.Get("ok"), showNo ? Localization.Get("no") : "");
		errorDialog.SetCallback(callback);
	}

	public void ShowMainMenu()
	{
		MainMenu.noAnimation = false;
		MainMenu.Show();
	}

	public void ShowMainMenuNoAnim()
	{
		MainMenu.noAnimation = true;
		MainMenu.Show();
	}

	public void HandleCultureInfo()
	{
		// "Port-Br" gives pt-BR formatting, e.g. comma decimals; any other language falls back to
		// en-US.
		CultureInfo.CurrentCulture = new CultureInfo(Localization.language == "Port-Br" ? "pt-BR" : "en-US");
	}
}
