// Stand-in for Photon PUN's PhotonNetwork: one room on this machine, callbacks delivered next frame, calls and states for others recorded.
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

// A call meant for other clients: an RPC (view, method), an event (code, content in args[0]) or a view's state (OnPhotonSerializeView).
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
	public static PhotonPlayer player;
	public static ConnectionState connectionState;
	public static List<PhotonMessage> sent = new List<PhotonMessage>();
	static Room _room;
	static int lastId;
	static List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();
	static PhotonHandler handler;
	const int sendRateOnSerialize = 10; // PUN's default: the game sets none
	static int lastTick;
	static Dictionary<PhotonView, object[]> states = new Dictionary<PhotonView, object[]>();

	static PhotonNetwork() { Reset(); }

	public static void Reset()
	{
		player = new PhotonPlayer(true, -1, "");
		connectionState = ConnectionState.Disconnected;
		sent.Clear();
		OnEventCall = null;
		later.Clear();
		_room = null;
		lastId = 0;
		lastTick = 0;
		states.Clear();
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

	// The machine's one room: a random join fails while there is none or it is full, a create fails while there is one.
	public static bool JoinRandomRoom() { return Join(false, null, 0); }
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby) { return Join(true, roomName, roomOptions.maxPlayers); }

	static bool Join(bool create, string roomName, int maxPlayers)
	{
		if (!connected || inRoom) return false;
		if (create == (_room != null) || !create && _room.playerCount >= _room.maxPlayers)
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
		if (_room.playerCount >= _room.maxPlayers)
		{
			Debug.Log("Photon refuses " + name + ": the room is full");
			return null;
		}
		var p = new PhotonPlayer(false, ++lastId, name);
		_room.players.Add(p);
		if (inRoom) Later(() => Broadcast("OnPhotonPlayerConnected", p));
		return p;
	}

	// Stand-in only: a player leaves the room.
	public static void RemoveRemotePlayer(string name)
	{
		var p = Remote(name);
		_room.players.Remove(p);
		if (inRoom) Later(() => Broadcast("OnPhotonPlayerDisconnected", p));
	}

	// Stand-in only: what another player's client sends: an RPC on one of its views or a scene view, an event, the state of its view.
	public static void ReceiveRPC(string sender, string method, object[] values)
	{
		int id = Remote(sender).ID;
		if (!UnityEngine.Object.FindObjectsOfType<PhotonView>().Where(v => v.ownerId == id || v.isSceneView).OrderBy(v => v.isSceneView).Any(v => v.Receive(method, values)))
			throw new ArgumentException("no RPC " + method);
	}

	public static void ReceiveEvent(string sender, byte eventCode, object content)
	{
		OnEventCall?.Invoke(eventCode, content, Remote(sender).ID);
	}

	public static void ReceiveState(string sender, object[] state)
	{
		int id = Remote(sender).ID;
		states[UnityEngine.Object.FindObjectsOfType<PhotonView>().First(v => v.ownerId == id)] = state;
	}

	static PhotonPlayer Remote(string name)
	{
		return _room?.players.Find(p => !p.isLocal && p.name == name) ?? throw new ArgumentException(name + " is not in the room");
	}

	// As in PUN, at its send rate: this client writes its own views' states (recorded, not logged), and each other
	// player's client sends the last state given for its view (at first, its state as made here).
	internal static void SendStates()
	{
		int tick = (int)(time * sendRateOnSerialize + 0.001);
		bool due = tick != lastTick;
		lastTick = tick;
		if (!inRoom) return;
		foreach (var v in UnityEngine.Object.FindObjectsOfType<PhotonView>())
		{
			if (!_room.players.Exists(p => p.ID == v.ownerId)) continue;
			if (v.isMine && due)
				sent.Add(new PhotonMessage { view = v, method = "OnPhotonSerializeView", args = v.Serialize(null, time) });
			else if (!v.isMine && (due || !states.ContainsKey(v)))
				v.Serialize(states.TryGetValue(v, out var s) ? s : states[v] = v.Serialize(null, time), time);
		}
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
	void Update()
	{
		PhotonNetwork.RunDue();
		PhotonNetwork.SendStates();
	}
}
