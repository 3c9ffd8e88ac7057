/*
 * Each event is a one-byte code plus a payload, sent reliably to the room; OnEvent, set by
 * BattleManager as Photon's event callback, switches on that code to drop a structure's item, fire
 * the sender's turret, pass the start time to the waiting screen or build the chosen track.
 */
using UnityEngine;

// BattleManager's Photon events: sent to the other clients of the room, and received from them.
public class EventSender
{
	const byte ItemCode = 1;
	const byte ShotCode = 2;
	const byte SyncTimeCode = 3;
	const byte RaceTrackCode = 4;

	void Send(byte code, object content)
	{
		// Outside a room nothing is sent, so a local race makes these calls without effect.
		if (PhotonNetwork.inRoom)
			PhotonNetwork.RaiseEvent(code, content, true, null);
	}

	public void BroadCastItem(Vector3 pos, short type, short id)
	{
		// OnEvent reads this array by index, so the order position, type, id must hold; only the
		// id is used there.
		Send(ItemCode, new object[] { pos, type, id });
	}

	public void BroadCastShot(Vector3 pos, Vector3 dir)
	{
		Send(ShotCode, new object[] { pos, dir });
	}

	public void BroadCastSyncTime(double time)
	{
		Send(SyncTimeCode, time);
	}

	public void BroadCastRaceTrack(TrackType track)
	{
		Send(RaceTrackCode, (int)track);
	}

	WaitingPlayerScreen Waiting()
	{
		return GUIManager.Instance.canvasDict["WaitingPlayerScreen"] as WaitingPlayerScreen;
	}

	public void OnEvent(byte code, object content, int senderId)
	{
		// Item and shot payloads are arrays; sync time and track are sent bare, so data is null
		// for them and they read content instead.
		object[] data = content as object[];
		switch (code)
		{
			case ItemCode:
				// The item takes its structure's id; a structure still standing here drops it now.
				short id = (short)data[2];
				LevelController level = LevelController.Instance;
				if (level && !level.dictItems.ContainsKey(id) && level.dictStructures.ContainsKey(id))
					level.dictStructures[id].HandleItem();
				break;
			case ShotCode:
				// senderId is the Photon player id, which GetPlayer matches against each player's
				// photonPlayer.ID.
				Player shooter = BattleManager.Instance.GetPlayer(senderId);
				if (shooter != null && shooter.tank)
					shooter.tank.turret.Fire((Vector3)data[0], (Vector3)data[1]);
				break;
			case SyncTimeCode:
				Waiting().OnSyncTimeReceived((double)content);
				break;
			case RaceTrackCode:
				WaitingPlayerScreen waiting = Waiting();
				waiting.Hide();
				// Hide only disables the panel, so the screen's object stays active and can run
				// the coroutine that builds the track.
				waiting.StartCoroutine(BattleManager.Instance.SyncTrack((TrackType)(int)content));
				// Every client that receives the track spends one credit here.
				GSManager.Instance.creditsHandler.ConsumeCredit();
				break;
		}
	}
}
