// Stand-in for Photon PUN's PhotonView: ownership and RPCs run on this client's [PunRPC] methods.
using System;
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
		bool toMaster = target == PhotonTargets.MasterClient;
		if (!toMaster || !PhotonNetwork.isMasterClient) PhotonNetwork.Record(this, methodName, target, 0, parameters);
		if (toMaster ? PhotonNetwork.isMasterClient : target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered)
			Call(methodName, parameters, new PhotonMessageInfo(PhotonNetwork.player, PhotonNetwork.time, this), true);
	}

	// Stand-in only: a state sent by the view's owner arrives (OnPhotonSerializeView with a reading stream).
	public void Deliver(PhotonPlayer sender, double timestamp, params object[] data)
	{
		Call("OnPhotonSerializeView", new object[] { new PhotonStream(false, data) }, new PhotonMessageInfo(sender, timestamp, this), false);
	}

	void Call(string methodName, object[] args, PhotonMessageInfo info, bool rpc)
	{
		foreach (var mb in GetComponents<UnityEngine.MonoBehaviour>())
			for (Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				var m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (m == null || rpc && !m.IsDefined(typeof(PunRPC), true)) continue;
				var a = args;
				if (m.GetParameters().Length == args.Length + 1)
				{
					a = new object[args.Length + 1];
					args.CopyTo(a, 0);
					a[args.Length] = info;
				}
				try { m.Invoke(mb, a); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				break;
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
