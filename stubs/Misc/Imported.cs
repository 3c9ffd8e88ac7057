// Stand-in for small plugins only imported or called once: BuildAndRun's WP8 store page, ootii's messages.
using UnityEngine;

namespace BuildAndRun.wp8
{
	public static class Util
	{
		public static void OpenOtherAppStorePage(string url) { Debug.Log("Store page: " + url); }
	}
}

namespace com.ootii.Messages
{
	public interface IMessage { }
}
