/*
 * Moves an NPC tank along a grid path. Positions are rounded to integer cells with y made
 * positive, and GetGridPosition maps a cell back to world space with y negated. UpdateNav, called
 * from TankAI, first finds or re-checks a target within radar range, re-planning an A* path on the
 * PathController grid when the target's cell changes. It then advances along the path one cell at
 * a time, setting moveVec to a unit step. The tank's current cell is marked as a wall in
 * PathController and released when it leaves.
 */
using System;
using System.Collections.Generic;
using SettlersEngine;
using UnityEngine;

public class TankAINav : MonoBehaviour
{
	public class MySolver<TPathNode> : SpatialAStar<TPathNode> where TPathNode : IPathNode
	{
		public MySolver(TPathNode[,] inGrid) : base(inGrid)
		{
		}
		
		/// <summary>
		/// Chooses the cost formula by PathController.distance: 0 Euclidean, 1 squared, 2 smaller
		/// axis delta, 3 dx*dy+dx+dy, 4 Manhattan, 5 Manhattan minus one, anything else squared.
		/// For dx 3, dy 4 these give 5, 25, 3, 19, 7 and 6.
		/// </summary>
		protected override float Heuristic(PathNode inStart, PathNode inEnd)
		{
			int distance = PathController.Instance.distance;
			int dx = Math.Abs(inStart.X - inEnd.X);
			int dy = Math.Abs(inStart.Y - inEnd.Y);
			if (distance == 0)
			{
				return (float)Math.Sqrt(dx * dx + dy * dy);
			}
			if (distance == 1)
			{
				return dx * dx + dy * dy;
			}
			if (distance == 2)
			{
				return Math.Min(dx, dy);
			}
			if (distance == 3)
			{
				return dx * dy + dx + dy;
			}
			if (distance == 4)
			{
				return dx + dy;
			}
			if (distance == 5)
			{
				return dx + dy - 1;
			}
			return dx * dx + dy * dy;
		}
		
		protected override float NeighborDistance(PathNode inStart, PathNode inEnd)
		{
			// Step cost between neighbours uses the same formula as the estimate.
			return this.Heuristic(inStart, inEnd);
		}
	}
	
	public TankAI tankAI;
	
	private PathController pathController;
	
	private MyPathNode nextNode;
	
	public MyPathNode[,] grid;
	
	public Vector2 currentGridPos;
	
	public Vector2 nextGridPos;
	
	public Vector2 endGridPos;
	
	public Vector2 moveVec;
	
	private float upPathT;
	
	private float radarDistance;
	
	private MySolver<MyPathNode> aStar;
	
	private LinkedList<MyPathNode> path;
	
	public bool HasPath;
	
	public ITrackable target;
	
	public int pathCount;
	
	public float dot;
	
	public float distance;
	
	public string targetName;
	
	public PathController PathController
	{
		get
		{
			return this.pathController;
		}
	}
	
	private void Awake()
	{
		this.tankAI = base.GetComponent<TankAI>();
		this.pathController = PathController.Instance;
		this.radarDistance = GameBalance.Instance.NPCRadarDistance;
		this.aStar = new MySolver<MyPathNode>(this.pathController.grid);
	}
	
	public void FindUpdatedPath(Vector2 current)
	{
		// The returned path begins at the current cell; index 1 is the first cell to move to.
		this.path = this.aStar.Search(current, this.endGridPos);
		int index = 0;
		if (this.path == null)
		{
			return;
		}
		foreach (MyPathNode node in this.path)
		{
			if (index == 1)
			{
				this.nextNode = node;
				this.nextGridPos = new Vector2(node.X, node.Y);
				this.HasPath = (this.nextNode != null);
				break;
			}
			index++;
		}
		// Drops the start cell and the step now held in nextNode, leaving only cells still ahead
		// for DetectNext to pop.
		this.path.RemoveFirst();
		this.path.RemoveFirst();
		this.pathCount = this.path.Count;
	}
	
	public void UpdateNav()
	{
		if (this.target == null)
		{
			this.DetectPlayer();
		}
		else
		{
			this.CheckLostTarget();
		}
		this.CheckNavigation();
		this.ClampPos();
	}
	
	private void CheckNavigation()
	{
		if (this.currentGridPos != this.endGridPos)
		{
			// With no next node the tank stands still and, only while it has a target, re-plans
			// toward the target's current cell every NPC_UpdateInterval seconds.
			if (this.nextNode == null)
			{
				this.moveVec = Vector2.zero;
				this.upPathT += Time.deltaTime;
				if (this.upPathT > GameBalance.Instance.NPC_UpdateInterval)
				{
					if (this.target != null)
					{
						this.endGridPos = this.ConvertPos(this.target.GetTr().position);
						this.pathController.RemoveWall((int)this.currentGridPos.x, (int)this.currentGridPos.y);
						this.FindUpdatedPath(this.currentGridPos);
						this.GetNextMovement();
						this.upPathT = 0f;
					}
				}
			}
			else
			{
				this.DetectNext();
				// Moves the wall mark from the old cell to the cell the tank now rounds to.
				this.pathController.RemoveWall((int)this.currentGridPos.x, (int)this.currentGridPos.y);
				this.currentGridPos = this.ConvertPos(this.tankAI.physics.Tr.position);
				this.pathController.AddWall((int)this.currentGridPos.x, (int)this.currentGridPos.y);
			}
		}
		else
		{
			this.StopPursuit();
		}
	}
	
	private void DetectNext()
	{
		Vector2 toNext = this.nextGridPos - this.currentGridPos;
		this.dot = Vector3.Dot(toNext, this.tankAI.physics.Tr.right);
		Vector2 gridPosition = this.GetGridPosition(this.nextGridPos);
		this.distance = Vector2.Distance(this.tankAI.physics.Tr.position, gridPosition);
		// A waypoint counts as reached within 0.1 units of its world position while the step
		// toward it does not point against transform.right (dot at least 0).
		if (this.dot >= 0f && this.distance < 0.1f)
		{
			if (this.path != null && this.path.First != null && this.path.First.Value != null)
			{
				this.nextNode = this.path.First.Value;
				this.path.RemoveFirst();
				this.nextGridPos = new Vector2(this.nextNode.X, this.nextNode.Y);
				this.GetNextMovement();
			}
			else
			{
				// Reaching a waypoint with nothing left in the path ends pursuit.
				this.StopPursuit();
			}
		}
	}
	
	private void ClampPos()
	{
		Vector3 localPosition = this.tankAI.physics.Tr.localPosition;
		// Pins the axis the tank is not moving on to its current cell: horizontal movement fixes y
		// at -cell.y, anything else fixes x at cell.x.
		if (this.moveVec.x != 0f)
		{
			localPosition.y = this.currentGridPos.y * -1f;
		}
		else
		{
			localPosition.x = this.currentGridPos.x;
		}
		this.tankAI.physics.Tr.localPosition = localPosition;
	}
	
	private void GetNextMovement()
	{
		this.moveVec = Vector2.zero;
		if (this.nextNode == null)
		{
			return;
		}
		if (this.nextNode.X > this.currentGridPos.x)
		{
			this.moveVec.x = 1f;
		}
		if (this.nextNode.X < this.currentGridPos.x)
		{
			this.moveVec.x = -1f;
		}
		// Grid y grows downward in world space, so a larger grid Y gives moveVec.y = -1.
		if (this.nextNode.Y > this.currentGridPos.y)
		{
			this.moveVec.y = -1f;
		}
		if (this.nextNode.Y < this.currentGridPos.y)
		{
			this.moveVec.y = 1f;
		}
	}
	
	public Vector2 GetGridPosition(Vector2 pos)
	{
		// gridBox at (0, 2), gridSize 1 and cell (3, 5) give x 3 and y -(2 + 5) = -7.
		float x = this.pathController.gridBox.transform.position.x + this.pathController.gridSize * pos.x;
		float y = this.pathController.gridBox.transform.position.y + this.pathController.gridSize * pos.y;
		y *= -1f;
		return new Vector2(x, y);
	}
	
	private void DetectPlayer()
	{
		foreach (ITrackable trackable in AIController.Instance.targetList)
		{
			if (trackable.Trackable())
			{
				float targetDistance = Vector3.Distance(trackable.GetTr().position, this.tankAI.physics.Tr.position);
				// Takes the first trackable target in list order that is within radar range, not
				// the nearest.
				if (targetDistance < this.radarDistance)
				{
					this.CheckUpdateTargetPos(trackable);
					this.target = trackable;
					this.targetName = this.target.GetTr().name;
					this.tankAI.OnPlayerDetected(true);
					return;
				}
			}
		}
		this.ResetTarget();
	}
	
	private void CheckUpdateTargetPos(ITrackable newTarget)
	{
		Vector2 targetPos = this.ConvertPos(newTarget.GetTr().position);
		// Re-plans when the target's cell differs from the end cell, or when a path exists and the
		// target object has changed.
		if (this.endGridPos != targetPos)
		{
			this.UpdateTargetPos(targetPos);
		}
		else if (this.HasPath && this.target != newTarget)
		{
			this.UpdateTargetPos(targetPos);
		}
	}
	
	private void UpdateTargetPos(Vector2 playerPos)
	{
		this.endGridPos = playerPos;
		this.FindUpdatedPath(this.currentGridPos);
		this.GetNextMovement();
	}
	
	private void ResetTarget()
	{
		this.target = null;
		this.targetName = string.Empty;
		this.tankAI.OnPlayerDetected(false);
	}
	
	private void CheckLostTarget()
	{
		float targetDistance = Vector3.Distance(this.target.GetTr().position, this.tankAI.physics.Tr.position);
		if (targetDistance > this.radarDistance)
		{
			this.ResetTarget();
		}
		else
		{
			this.CheckUpdateTargetPos(this.target);
		}
	}
	
	public void Alert()
	{
		// Switches to NPCAlertRadarDistance; nothing in this class sets it back.
		this.radarDistance = GameBalance.Instance.NPCAlertRadarDistance;
	}
	
	public void StopPursuit()
	{
		this.moveVec = Vector2.zero;
		// Making the end cell the current cell lets CheckNavigation treat the tank as arrived.
		this.endGridPos = this.currentGridPos;
		this.ResetTarget();
	}
	
	public Vector2 ConvertPos(Vector3 position)
	{
		Vector2 result;
		// (2.6, -4.4) becomes cell (3, 4); Mathf.RoundToInt sends exact halves to the even
		// integer.
		result.x = Mathf.RoundToInt(position.x);
		result.y = Mathf.RoundToInt(position.y);
		result.y = Mathf.Abs(result.y);
		return result;
	}
	
	private void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.white;
		if (this.path != null)
		{
			foreach (MyPathNode node in this.path)
			{
				Vector3 gridPosition = this.GetGridPosition(new Vector2(node.X, node.Y));
				Gizmos.DrawSphere(gridPosition, 0.2f);
			}
		}
	}
}
