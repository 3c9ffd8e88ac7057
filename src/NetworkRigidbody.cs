/*
 * Keeps a remote copy of a tank in step with its owner over Photon. On the writing side
 * OnPhotonSerializeView sends position, rigidbody velocity and the tank's physics direction. On a
 * reading side it pushes each snapshot onto the front of a 20-slot buffer, newest first. Start
 * disables the component, stopping Update, for the owned view and outside online battles. Update
 * draws the tank a fixed delay behind network time, interpolating between the two snapshots around
 * that time, or projecting the newest one forward by its velocity when none is new enough.
 */
using UnityEngine;

public class NetworkRigidbody : Photon.MonoBehaviour
{
	/// <summary>
	/// One received snapshot; timestamp is the send time reported by PhotonMessageInfo.
	/// </summary>
	internal struct State
	{
		internal double timestamp;
		
		internal Vector3 pos;
		
		internal Vector2 velocity;
		
		internal Vector2 direction;
	}
	
	private TankControl tank;
	
	/// <summary>
	/// Number of filled slots in m_BufferedState, capped at the array length of 20.
	/// </summary>
	private int m_TimestampCount;
	
	/// <summary>
	/// Seconds behind PhotonNetwork.time at which Update samples the buffer; 0.1 draws the tank
	/// where it was 100 ms ago.
	/// </summary>
	public double m_InterpolationBackTime = 0.1;
	
	/// <summary>
	/// Seconds past the newest snapshot below which Update places the tank directly on the
	/// projected point.
	/// </summary>
	public double m_ExtrapolationLimit = 0.5;
	
	private State[] m_BufferedState = new State[20];
	
	private void Start()
	{
		if (base.photonView.isMine)
		{
			base.enabled = false;
		}
		if (BattleManager.Instance.battleMode != RaceMode.Online)
		{
			base.enabled = false;
		}
		this.tank = base.GetComponent<TankControl>();
	}
	
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			Vector3 position = base.transform.position;
			Vector2 velocity = base.GetComponent<Rigidbody2D>().velocity;
			Vector2 direction = this.tank.physics._dir;
			stream.Serialize(ref position);
			stream.Serialize(ref velocity);
			stream.Serialize(ref direction);
		}
		else
		{
			Vector3 position = Vector3.zero;
			Vector2 velocity = Vector2.zero;
			Vector2 direction = Vector2.zero;
			stream.Serialize(ref position);
			stream.Serialize(ref velocity);
			stream.Serialize(ref direction);
			// Shifts each slot one step older, dropping the last, so index 0 is free for the new
			// snapshot.
			for (int i = this.m_BufferedState.Length - 1; i >= 1; i--)
			{
				this.m_BufferedState[i] = this.m_BufferedState[i - 1];
			}
			State state;
			state.timestamp = info.timestamp;
			state.pos = position;
			state.velocity = velocity;
			state.direction = direction;
			this.m_BufferedState[0] = state;
			this.m_TimestampCount = Mathf.Min(this.m_TimestampCount + 1, this.m_BufferedState.Length);
			// Timestamps should descend from index 0; an out-of-order arrival is only logged, not
			// reordered.
			for (int j = 0; j < this.m_TimestampCount - 1; j++)
			{
				if (this.m_BufferedState[j].timestamp < this.m_BufferedState[j + 1].timestamp)
				{
					Debug.Log("State inconsistent");
				}
			}
		}
	}
	
	private void Update()
	{
		double interpolationTime = PhotonNetwork.time - this.m_InterpolationBackTime;
		if (this.m_BufferedState[0].timestamp > interpolationTime)
		{
			for (int i = 0; i < this.m_TimestampCount; i++)
			{
				// Picks the first snapshot at or before the render time, or the oldest filled one
				// if none is; newer is the slot just before it, or the same slot when i is 0.
				if (this.m_BufferedState[i].timestamp <= interpolationTime || i == this.m_TimestampCount - 1)
				{
					State newer = this.m_BufferedState[Mathf.Max(i - 1, 0)];
					State older = this.m_BufferedState[i];
					double d = newer.timestamp - older.timestamp;
					float t = 0f;
					if (d > 0.0001f)
					{
						// t is the fraction of the gap between older and newer: older 1.00, newer
						// 1.10 and render time 1.04 give t = 0.4. If the gap is under 0.0001, t
						// stays 0 and older's position is used.
						t = (float)((interpolationTime - older.timestamp) / d);
					}
					base.transform.localPosition = Vector3.Lerp(older.pos, newer.pos, t);
					this.tank.physics.Direction(newer.direction);
					base.GetComponent<Rigidbody2D>().velocity = newer.velocity;
					break;
				}
			}
		}
		else
		{
			State latest = this.m_BufferedState[0];
			// Seconds by which the render time has passed the newest snapshot.
			float extrapolationLength = (float)(interpolationTime - latest.timestamp);
			if (extrapolationLength < this.m_ExtrapolationLimit)
			{
				base.transform.position = latest.pos + (Vector3)latest.velocity * extrapolationLength;
				this.tank.physics.Direction(latest.direction);
				base.GetComponent<Rigidbody2D>().velocity = latest.velocity;
			}
			else
			{
				// Past the limit the tank moves only 10% of the way toward the projected point
				// each frame instead of jumping to it.
				Vector3 to = latest.pos + (Vector3)latest.velocity * extrapolationLength;
				base.transform.position = Vector3.Lerp(base.transform.position, to, 0.1f);
				this.tank.physics.Direction(latest.direction);
				base.GetComponent<Rigidbody2D>().velocity = latest.velocity;
			}
		}
	}
}
