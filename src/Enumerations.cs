using UnityEngine;


/// <summary>
/// Ready is declared last, so it is 5 and compares numerically above the failure states.
/// </summary>
public enum RaceState
{
	SettingUp,
	Playing,
	Finished,

	/// <summary>Any situation where we couldn't even start, or had to abort.</summary>
	SetupFailed,
	Aborted,
	Ready
}

public enum RaceMode
{
	Online,
	Local,
    Campaign
}

public enum TankColor 
{ 
	Red,
	Green,
	Blue,
	Yellow,
	NPC
}

public enum TargetType
{
	PlayerTank,
	Turret,
	Soldier
}

public enum TankType
{
	Hyper,
	Overload,
	Thunder,
	DoubleTrouble,
	Boss
}

public enum StructureType
{
	Default,
	FlagBase,
    DominationBase
}
