/*
 * One cell of the SettlersEngine path grid; it is walkable unless IsWall is set.
 */
using SettlersEngine;

public class MyPathNode : IPathNode
{
	public int X;
	public int Y;
	public bool IsWall;

	public bool IsWalkable()
	{
		return !IsWall;
	}
}
