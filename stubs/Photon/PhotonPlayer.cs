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

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		foreach (var kv in propertiesToSet) customProperties[kv.Key] = kv.Value;
	}

	public void SetScore(int newScore) { SetCustomProperties(new Hashtable { { "score", newScore } }); }
	public override string ToString() { return name + " #" + ID; }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonStream
{
	readonly List<object> data;
	int next;
	public PhotonStream(bool write, object[] incomingData)
	{
		isWriting = write;
		data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}
	public bool isWriting { get; private set; }
	public void SendNext(object obj) { data.Add(obj); }
	public object ReceiveNext() { return data[next++]; }
	public void Serialize<T>(ref T obj)
	{
		if (isWriting) SendNext(obj);
		else obj = (T)ReceiveNext();
	}
}

public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly double timestamp;
	public readonly PhotonView photonView;
	public PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
	{
		this.sender = sender;
		this.timestamp = timestamp;
		photonView = view;
	}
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
