using System;


/// <summary>Type of server a client connects to.</summary>
/// <remarks>Used internally when switching servers.</remarks>
public enum ServerConnection
{
    /// <summary>The server which handles operations and ingame chat.</summary>
    MasterServer,

    /// <summary>The server which runs a room. Defined when room gets entered.</summary>
    GameServer,

    /// <summary>The server which handles player names.</summary>
    NameServer,
}


/// <summary>
/// Off is 0, so a field left at its default turns synchronization off.
/// </summary>
public enum ViewSynchronization : int
{
    /// <summary>Turns network OFF. Same as disabling the PhotonView component. Does not send any updates.</summary>
    Off = 0,

    /// <summary>
    /// Numbers are explicit, so reordering members keeps every stored value fixed.
    /// </summary>
    ReliableDeltaCompressed = 1,

    Unreliable = 2,

    /// <summary>Sends data only when it changes.</summary>
    UnreliableOnChange = 3
}
