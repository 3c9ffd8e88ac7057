// Last tank standing: the elimination and the podium are GMBase's.
public class GMDeathMatch : GMBase
{
	public GMDeathMatch() {}
}
