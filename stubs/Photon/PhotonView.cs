// Stand-in for Photon PUN's PhotonView: ownership, RPCs (all meant for the others) recorded, states from others delivered.
using System.Reflection;
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int viewID;
	public int ownerId;
	public bool isSceneView { get { return ownerId == 0; } }
	public bool isMine { get { return isSceneView ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; } }

	public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.Record(this, methodName, 0, parameters);
	}

	// Stand-in only: a state sent by the view's owner arrives (OnPhotonSerializeView with a reading stream).
	public void Deliver(PhotonPlayer sender, double timestamp, params object[] data)
	{
		foreach (var mb in GetComponents<UnityEngine.MonoBehaviour>())
		{
			var m = mb.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.NonPublic);
			try { m?.Invoke(mb, new object[] { new PhotonStream(data), new PhotonMessageInfo(timestamp) }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return PhotonView.Get(this); } }
	}
}
