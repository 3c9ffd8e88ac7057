// Stand-in for the OUYA console SDK: no console here, so gamer info fails unless a gamer was set.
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
		foreach (var l in Object.FindObjectsOfType<MonoBehaviour>().OfType<IRequestGamerInfoListener>())
			if (gamer != null) l.RequestGamerInfoOnSuccess(gamer);
			else l.RequestGamerInfoOnFailure(-1, "No OUYA console");
	}
}
