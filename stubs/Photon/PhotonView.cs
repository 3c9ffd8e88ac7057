// Stand-in for Photon PUN's PhotonView: ownership, RPCs (all meant for the others) recorded, states written and read, RPCs from others delivered.
using System;
using System.Globalization;
using System.Linq;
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

	// Stand-in only: a state sent by the view's owner arrives, stamped with the given time.
	public void Deliver(double timestamp, params object[] data)
	{
		Serialize(data, timestamp);
	}

	// OnPhotonSerializeView reads a state sent by the view's owner, or writes this view's own when none is given.
	internal object[] Serialize(object[] data, double timestamp)
	{
		var stream = new PhotonStream(data);
		foreach (var mb in GetComponents<UnityEngine.MonoBehaviour>())
			Invoke(mb, mb.GetType().GetMethod("OnPhotonSerializeView", BindingFlags.Instance | BindingFlags.NonPublic), stream, new PhotonMessageInfo(timestamp));
		return stream.data.ToArray();
	}

	// Stand-in only: another client's RPC arrives, its values converted to the method's parameters; false if no component has it.
	internal bool Receive(string method, object[] values)
	{
		foreach (var mb in GetComponents<UnityEngine.MonoBehaviour>())
		{
			var m = mb.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.IsDefined(typeof(PunRPC)));
			if (m == null) continue;
			var p = m.GetParameters();
			Invoke(mb, m, values.Select((v, i) => v is IConvertible ? Convert.ChangeType(v, p[i].ParameterType, CultureInfo.InvariantCulture) : v).ToArray());
			return true;
		}
		return false;
	}

	static void Invoke(object target, MethodInfo m, params object[] args)
	{
		try { m?.Invoke(target, args); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return PhotonView.Get(this); } }
	}
}
