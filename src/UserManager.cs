using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

public class UserManager : MonoBehaviour
{
	public static UserManager instance;
	public string userName;
	public string userId;

	void Awake()
	{
		instance = this;
	}

	public void UpdateInformation()
	{
		new AccountDetailsRequest().Send(ReadAccount);
	}

	// The display name is also the name other players see online.
	public void ReadAccount(AccountDetailsResponse response)
	{
		if (response.HasErrors)
			return;
		userName = PhotonNetwork.player.name = response.DisplayName;
		userId = response.UserId;
	}
}
