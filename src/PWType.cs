/// <summary>
/// Tank entries reuse TankType's numbers; None and the items count on from Tank_Double.
/// </summary>
public enum PWType
{
	Tank_Hyper = (int)TankType.Hyper,
	Tank_Overload = (int)TankType.Overload,
	Tank_Thunder = (int)TankType.Thunder,
	Tank_Double = (int)TankType.DoubleTrouble,
	None,
	Mine,
	Shield,
	Turret,
	Health
}
