using UnityEngine;

namespace ExitGames.Client.Photon
{
		/// <summary>
		/// Byte-backed with implicit values: Others 0, All 1, MasterClient 2.
		/// </summary>
		public enum ReceiverGroup : byte
		{
				Others,
				All,
				/// <summary>The master client will receive the event.</summary>
				MasterClient

		}

}
