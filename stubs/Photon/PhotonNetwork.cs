// Stand-in for Photon PUN's PhotonNetwork: one room on this machine, callbacks delivered next frame, calls for others recorded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum ConnectionState { Disconnected, Connecting, Connected, Disconnecting, InitializingApplication }
public enum PhotonTargets { Others }
public enum CloudRegionCode { eu }

public class NetworkingPeer { public CloudRegionCode CloudRegion = CloudRegionCode.eu; }

public class Room
{
	public string name;
	public int maxPlayers;
	internal List<PhotonPlayer> players = new List<PhotonPlayer>();
	public int playerCount { get { return players.Count; } }
}

public class RoomOptions { public byte maxPlayers; }
public class RaiseEventOptions { }
public class TypedLobby { }

// A call meant for other clients: an RPC (view, method) or an event (code, content in args[0]).
public class PhotonMessage
{
	public string method;
	public PhotonView view;
	public byte eventCode;
	public object[] args;
}

public static class PhotonNetwork
{
	public delegate void EventCallback(byte eventCode, object content, int senderId);
	public static EventCallback OnEventCall;
	public static NetworkingPeer networkingPeer = new NetworkingPeer();
	public static PhotonPlayer player = new PhotonPlayer(true, -1, "");
	public static ConnectionState connectionState = ConnectionState.Disconnected;
	public static List<PhotonMessage> sent = new List<PhotonMessage>();
	static Room _room;
	static int lastId;
	static List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();
	static PhotonHandler handler;

	public static void Reset()
	{
		networkingPeer = new NetworkingPeer();
		player = new PhotonPlayer(true, -1, "");
		connectionState = ConnectionState.Disconnected;
		sent.Clear();
		OnEventCall = null;
		later.Clear();
		_room = null;
		lastId = 0;
	}

	public static double time { get { return Time.realtimeSinceStartup; } }
	public static bool connected { get { return connectionState == ConnectionState.Connected; } }
	public static bool connectedAndReady { get { return connected; } }
	public static bool inRoom { get { return _room != null && _room.players.Contains(player); } }
	public static Room room { get { return inRoom ? _room : null; } }
	public static PhotonPlayer[] playerList { get { return inRoom ? _room.players.ToArray() : new[] { player }; } }
	public static int countOfPlayers { get { return inRoom ? _room.playerCount : connected ? 1 : 0; } }
	internal static bool isMasterClient { get { return inRoom && _room.players.Min(p => p.ID) == player.ID; } }

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (connectionState != ConnectionState.Disconnected) return false;
		connectionState = ConnectionState.Connecting;
		Later(() => { connectionState = ConnectionState.Connected; Broadcast("OnConnectedToMaster"); });
		return true;
	}

	public static void Disconnect()
	{
		if (connectionState == ConnectionState.Disconnected) return;
		_room = null;
		connectionState = ConnectionState.Disconnecting;
		Later(() => connectionState = ConnectionState.Disconnected);
	}

	// The machine's one room: a random join fails while there is none, a create fails while there is one.
	public static bool JoinRandomRoom() { return Join(false, null, 0); }
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) { return Join(true, roomName, roomOptions.maxPlayers); }

	static bool Join(bool create, string roomName, int maxPlayers)
	{
		if (!connected || inRoom) return false;
		if (create == (_room != null))
		{
			Later(() => Broadcast(create ? "OnPhotonCreateRoomFailed" : "OnPhotonRandomJoinFailed"));
			return true;
		}
		if (create) _room = new Room { name = roomName ?? Guid.NewGuid().ToString("N").Substring(0, 8), maxPlayers = maxPlayers };
		Room r = _room;
		Later(() =>
		{
			if (_room != r) return;
			player.ID = ++lastId;
			r.players.Add(player);
			Broadcast("OnJoinedRoom");
		});
		return true;
	}

	public static bool LeaveRoom()
	{
		if (!inRoom) return false;
		_room = null;
		Later(() => Broadcast("OnConnectedToMaster"));
		return true;
	}

	// Stand-in only: another player joins the room (made if the local player is not in one yet).
	public static PhotonPlayer AddRemotePlayer(string name)
	{
		if (_room == null) _room = new Room { name = Guid.NewGuid().ToString("N").Substring(0, 8), maxPlayers = 4 };
		var p = new PhotonPlayer(false, ++lastId, name);
		_room.players.Add(p);
		if (inRoom) Later(() => Broadcast("OnPhotonPlayerConnected", p));
		return p;
	}

	// Stand-in only: a player leaves the room.
	public static void RemoveRemotePlayer(PhotonPlayer p)
	{
		if (_room == null || !_room.players.Remove(p)) return;
		if (inRoom) Later(() => Broadcast("OnPhotonPlayerDisconnected", p));
	}

	// Events go to the others only (no options are read); recorded.
	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
	{
		if (!inRoom) return false;
		Record(null, null, eventCode, new[] { eventContent });
		return true;
	}

	internal static void Record(PhotonView view, string method, byte code, object[] args)
	{
		Debug.Log("Photon sends " + (method ?? "event " + code) + " (" + string.Join(", ", method == null && args[0] is object[] c ? c : args) + ")");
		sent.Add(new PhotonMessage { view = view, method = method, eventCode = code, args = args });
	}

	internal static void Later(Action a)
	{
		later.Add(new KeyValuePair<int, Action>(Time.frameCount, a));
		if (handler == null) handler = new GameObject("PhotonMono").AddComponent<PhotonHandler>();
	}

	internal static void RunDue()
	{
		var due = later.Where(p => p.Key < Time.frameCount).ToList();
		later.RemoveAll(due.Contains);
		foreach (var p in due) p.Value();
	}

	// Like Unity's SendMessage, to every active MonoBehaviour; private methods too.
	internal static void Broadcast(string method, object arg = null)
	{
		foreach (var mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
			mb.Call(method, arg);
	}
}

public class PhotonHandler : UnityEngine.MonoBehaviour
{
	void Update() { PhotonNetwork.RunDue(); }
}
