using UnityEngine;

// The grid the NPC tanks search: cell (x, y) is grid[x, y], at world (x, -y) from gridBox.
public class PathController : MonoBehaviour
{
	public static PathController Instance;

	public Transform gridBox;
	public float gridSize = 1f;
	public int distance = 4;
	public int width = 64;
	public int height = 64;
	public MyPathNode[,] grid;

	void Awake()
	{
		Instance = this;
		if (gridBox == null)
			gridBox = transform;

		grid = new MyPathNode[width, height];
		for (int x = 0; x < width; x++)
			for (int y = 0; y < height; y++)
				grid[x, y] = new MyPathNode { X = x, Y = y };
	}

	public void AddWall(int x, int y)
	{
		SetWall(x, y, true);
	}

	public void RemoveWall(int x, int y)
	{
		SetWall(x, y, false);
	}

	// Walls left by the last level's blocks; the grid object stays, since every TankAINav holds it.
	public void ClearWalls()
	{
		foreach (MyPathNode node in grid)
			node.IsWall = false;
	}

	void SetWall(int x, int y, bool wall)
	{
		if (x >= 0 && y >= 0 && x < width && y < height)
			grid[x, y].IsWall = wall;
	}
}
