// Stand-in for the OUYA console SDK: gamer info of the gamer signed in (the start's --device ouya <name>), else it fails.
using System.Linq;
using UnityEngine;

public static class OuyaSDK
{
	public class GamerInfo
	{
		public string uuid;
		public string username;
	}

	public interface IRequestGamerInfoListener
	{
		void RequestGamerInfoOnSuccess(GamerInfo gamerInfo);
		void RequestGamerInfoOnFailure(int errorCode, string errorMessage);
		void RequestGamerInfoOnCancel();
	}

	// Stand-in only: the signed-in gamer; null means none.
	public static GamerInfo gamer;

	public static void requestGamerInfo()
	{
		if (gamer != null) Debug.Log("OUYA gamer: " + gamer.username);
		foreach (var l in Object.FindObjectsOfType<MonoBehaviour>().OfType<IRequestGamerInfoListener>())
			if (gamer != null) l.RequestGamerInfoOnSuccess(gamer);
			else l.RequestGamerInfoOnFailure(-1, "No OUYA console");
	}
}
