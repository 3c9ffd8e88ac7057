// Stand-in for Photon PUN's PhotonPlayer, its Hashtable, PhotonStream, PhotonMessageInfo and the PunRPC attribute.
using System;
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class PhotonPlayer
{
	public string name;
	public int ID { get; internal set; }
	public readonly bool isLocal;
	public Hashtable customProperties = new Hashtable();

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		this.isLocal = isLocal;
		ID = actorID;
		this.name = name;
	}

	/// <summary>
	/// Merges into this object only, sending nothing to other clients; a null value is kept here,
	/// whereas PUN removes a property set to null.
	/// </summary>
	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		foreach (var kv in propertiesToSet) customProperties[kv.Key] = kv.Value;
	}

	public void SetScore(int newScore) { SetCustomProperties(new Hashtable { { "score", newScore } }); }
	public override string ToString() { return name + " #" + ID; }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

// States: read as they arrive from the others (PhotonView.Deliver), written for this client's own views.
public class PhotonStream
{
	internal readonly List<object> data;
	int next;
	internal PhotonStream(object[] data) { isWriting = data == null; this.data = new List<object>(data ?? new object[0]); }
	public readonly bool isWriting;
	public void Serialize<T>(ref T obj) { if (isWriting) data.Add(obj); else obj = (T)data[next++]; }
}

public struct PhotonMessageInfo
{
	public readonly double timestamp;
	internal PhotonMessageInfo(double timestamp) { this.timestamp = timestamp; }
}

namespace ExitGames.Client.Photon
{
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; TryGetValue(key, out v); return v; }
			set { base[key] = value; }
		}
	}
}
