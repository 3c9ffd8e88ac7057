using UnityEngine;

/// <summary>
/// Remote tanks are shown 0.1 s in the past, interpolated between received states, and extrapolated
/// from the newest state when nothing newer exists.
/// </summary>
public class NetworkRigidbody : Photon.MonoBehaviour
{
	internal struct State
	{
		internal double timestamp;
		
		internal Vector3 pos;
		
		internal Vector2 velocity;
		
		internal Vector2 direction;
	}
	
	private TankControl tank;
	
	private int m_TimestampCount;
	
	public double m_InterpolationBackTime = 0.1;
	
	public double m_ExtrapolationLimit = 0.5;
	
	private NetworkRigidbody.State[] m_BufferedState = new NetworkRigidbody.State[20];
	
	private void Start()
	{
		// Only remote copies in multiplayer smooth their movement. The local tank and
		// single-player games turn this off.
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
			Vector3 pos = Vector3.zero;
			Vector2 velocity2 = Vector2.zero;
			Vector2 direction2 = Vector2.zero;
			stream.Serialize(ref pos);
			stream.Serialize(ref velocity2);
			stream.Serialize(ref direction2);
			// The buffer is ordered newest first. Shifting drops the oldest of the 20 states.
			for (int i = this.m_BufferedState.Length - 1; i >= 1; i--)
			{
				this.m_BufferedState[i] = this.m_BufferedState[i - 1];
			}
			NetworkRigidbody.State state;
			state.timestamp = info.timestamp;
			state.pos = pos;
			state.velocity = velocity2;
			state.direction = direction2;
			this.m_BufferedState[0] = state;
			this.m_TimestampCount = Mathf.Min(this.m_TimestampCount + 1, this.m_BufferedState.Length);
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
		double num = PhotonNetwork.time - this.m_InterpolationBackTime;
		// Find the newest state at or before render time and lerp toward the next newer one.
		// States at 10.00 and 10.05 with render time 10.02 give t = 0.4.
		if (this.m_BufferedState[0].timestamp > num)
		{
			for (int i = 0; i < this.m_TimestampCount; i++)
			{
				if (this.m_BufferedState[i].timestamp <= num || i == this.m_TimestampCount - 1)
				{
					NetworkRigidbody.State state = this.m_BufferedState[Mathf.Max(i - 1, 0)];
					NetworkRigidbody.State state2 = this.m_BufferedState[i];
					double d = state.timestamp - state2.timestamp;
					float t = 0f;
					// Gaps under 0.0001 s skip the division, and t = 0 snaps to the older state.
					if (d > 9.9999999747524271E-05)
					{
						t = (float)((num - state2.timestamp) / d);
					}
					base.transform.localPosition = Vector3.Lerp(state2.pos, state.pos, t);
					this.tank.physics.Direction(state.direction);
					base.GetComponent<Rigidbody2D>().velocity = state.velocity;
					break;
				}
			}
		}
		else
		{
			NetworkRigidbody.State state3 = this.m_BufferedState[0];
			float num2 = (float)(num - state3.timestamp);
			// Within 0.5 s the position is extrapolated by velocity. Past that, it eases 10% per
			// frame toward the extrapolated point.
			if (num2 < this.m_ExtrapolationLimit)
			{
				base.transform.position = state3.pos + (Vector3)state3.velocity * num2;
				this.tank.physics.Direction(state3.direction);
				base.GetComponent<Rigidbody2D>().velocity = state3.velocity;
			}
			else
			{
				Vector3 to = state3.pos + (Vector3)state3.velocity * num2;
				base.transform.position = Vector3.Lerp(base.transform.position, to, 0.1f);
				this.tank.physics.Direction(state3.direction);
				base.GetComponent<Rigidbody2D>().velocity = state3.velocity;
			}
		}
	}
}
