// Stand-in for SettlersEngine's SpatialAStar: A* over a grid of IPathNode, four neighbours.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace SettlersEngine
{
	// IPathNode is the game's own (src/SettlersEngine), which a stand-in can't name, so IsWalkable is found by name.
	public class SpatialAStar<TPathNode>
	{
		public class PathNode
		{
			public int X, Y;
			public TPathNode UserContext;
		}

		readonly PathNode[,] nodes;
		readonly MethodInfo isWalkable = typeof(TPathNode).GetInterface("IPathNode").GetMethod("IsWalkable");

		public SpatialAStar(TPathNode[,] inGrid)
		{
			nodes = new PathNode[inGrid.GetLength(0), inGrid.GetLength(1)];
			for (int x = 0; x < nodes.GetLength(0); x++)
				for (int y = 0; y < nodes.GetLength(1); y++)
					nodes[x, y] = new PathNode { X = x, Y = y, UserContext = inGrid[x, y] };
		}

		protected virtual float Heuristic(PathNode inStart, PathNode inEnd)
		{
			int dx = inStart.X - inEnd.X, dy = inStart.Y - inEnd.Y;
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}

		protected virtual float NeighborDistance(PathNode inStart, PathNode inEnd)
		{
			return Heuristic(inStart, inEnd);
		}

		// The path from start to end, both included (null when they are the same cell); the start and end cells need not be walkable, the cells between must.
		public LinkedList<TPathNode> Search(Vector2 inStartNode, Vector2 inEndNode)
		{
			PathNode start = At((int)inStartNode.x, (int)inStartNode.y), end = At((int)inEndNode.x, (int)inEndNode.y);
			if (start == null || end == null || start == end) return null;
			var g = new Dictionary<PathNode, float> { { start, 0 } };
			var from = new Dictionary<PathNode, PathNode>();
			var closed = new HashSet<PathNode>();
			var open = new PriorityQueue<PathNode, float>();
			open.Enqueue(start, Heuristic(start, end));
			while (open.Count > 0)
			{
				var cur = open.Dequeue();
				if (cur == end)
				{
					var path = new LinkedList<TPathNode>();
					for (var n = end; n != null; n = n == start ? null : from[n]) path.AddFirst(n.UserContext);
					return path;
				}
				if (!closed.Add(cur)) continue;
				foreach (var next in new[] { At(cur.X + 1, cur.Y), At(cur.X - 1, cur.Y), At(cur.X, cur.Y + 1), At(cur.X, cur.Y - 1) })
				{
					if (next == null || closed.Contains(next) || next != end && (next.UserContext == null || !(bool)isWalkable.Invoke(next.UserContext, null))) continue;
					float cost = g[cur] + NeighborDistance(cur, next);
					float old;
					if (g.TryGetValue(next, out old) && old <= cost) continue;
					g[next] = cost;
					from[next] = cur;
					open.Enqueue(next, cost + Heuristic(next, end));
				}
			}
			return null;
		}

		PathNode At(int x, int y)
		{
			return x < 0 || y < 0 || x >= nodes.GetLength(0) || y >= nodes.GetLength(1) ? null : nodes[x, y];
		}
	}
}
