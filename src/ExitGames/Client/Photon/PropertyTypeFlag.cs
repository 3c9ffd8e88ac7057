using System;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Lightweight flag enumeration which defines where a property should be listed. The MasterClient can use this flag to fill a code customProps array for matchmaking.
    /// </summary>
    [System.Flags]
    public enum PropertyTypeFlag : byte
    {
        None = 0x00,
        Game = 0x01,
        Actor = 0x02,
        /// <summary>
        /// GameAndActor is 0x03, both bits set; test membership with a bitwise and.
        /// </summary>
        GameAndActor = Game | Actor
    }
}
