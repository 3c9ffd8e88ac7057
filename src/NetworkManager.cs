/*
 * Connects to Photon using the project settings at Start, and again when MainMenuScreen finds the
 * connection down.
 */
using UnityEngine;

public class NetworkManager : MonoBehaviour
{
	public static NetworkManager Instance;
	public string gameVersion = "1.0";

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		Connect();
	}

	public void Connect()
	{
		PhotonNetwork.ConnectUsingSettings(gameVersion);
	}
}
