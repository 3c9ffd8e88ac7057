/// <summary>
/// Death kinds; Explosion is 0, the default of any DeathType field.
/// </summary>
public enum DeathType
{
	Explosion,
	Hole
}
