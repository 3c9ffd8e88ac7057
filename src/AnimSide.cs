/// <summary>
/// Picks a screen's slide animation; BaseCanvas plays its name plus " In", e.g. "UpInOut In".
/// </summary>
public enum AnimSide
{
	RightInOut,
	RightInLeftOut,
	UpInOut
}
