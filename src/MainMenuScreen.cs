public class MainMenuScreen : BaseCanvas
{
	public UILabel creditsInfo;
	public int wonPackId = -1;

	public override void Show()
	{
		base.Show();
		SoundManager.Instance.PlayMenuSoundtrack();
	}

	public void UpdateCredits()
	{
		creditsInfo.text = GSManager.Instance.creditsHandler.Credits.ToString();
	}

	// Opens the online lobby; a room is made now when connected, otherwise the lobby makes it on
	// OnConnectedToMaster.
	public void OnQuickMatchClicked()
	{
		BattleManager.Instance.battleMode = RaceMode.Online;
		GUIManager.Instance.canvasDict["WaitingPlayerScreen"].Show();
		if (PhotonNetwork.connectedAndReady && !PhotonNetwork.inRoom)
			BattleManager.Instance.CreateOnlineGame(4);
		else if (PhotonNetwork.connectionState == ConnectionState.Disconnected)
			NetworkManager.Instance.Connect();
	}
}
