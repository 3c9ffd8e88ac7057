/*
 * Boss NPC that widens the shot check to three parallel box casts, one through the centre and one
 * on each side offset by shotOffset. The cast origins are stored in fields so OnDrawGizmos can
 * draw them in the editor.
 */
using UnityEngine;

public class TankAIBoss : TankAI
{
	public float shotOffset;
	
	private Vector3 origin1;
	
	private Vector3 origin2;
	
	private Vector3 origin3;
	
	/// <summary>
	/// Tries the first side cast, then the centre, returning the first hit IsShotable accepts; the
	/// other side's result is returned unchecked, even a miss. Casts reach 100 units, against 35 in
	/// TankAI.
	/// </summary>
	protected override RaycastHit2D CheckBoxCast(Vector3 direction)
	{
		Vector3 side = new Vector3(direction.y, direction.x, 0f);
		side *= this.shotOffset;
		Vector2 size = Vector2.one * this.shotSize;
		Vector3 ahead = direction * (this.collSize + 0.1f + size.x / 2f);
		this.origin1 = this.physics.Tr.position + side + ahead;
		this.origin2 = this.physics.Tr.position - side + ahead;
		this.origin3 = this.physics.Tr.position + ahead;
		Debug.DrawRay(this.origin1, direction);
		Debug.DrawRay(this.origin2, direction);
		Debug.DrawRay(this.origin3, direction);
		RaycastHit2D result = Physics2D.BoxCast(this.origin1, size, 0f, direction, 100f, this.layerMask.value);
		if (result.collider != null && this.IsShotable(result))
		{
			return result;
		}
		result = Physics2D.BoxCast(this.origin3, size, 0f, direction, 100f, this.layerMask.value);
		if (result.collider != null && this.IsShotable(result))
		{
			return result;
		}
		result = Physics2D.BoxCast(this.origin2, size, 0f, direction, 100f, this.layerMask.value);
		return result;
	}
	
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawWireCube(this.origin1, Vector2.one * this.shotSize);
		Gizmos.DrawWireCube(this.origin2, Vector2.one * this.shotSize);
		Gizmos.DrawWireCube(this.origin3, Vector2.one * this.shotSize);
	}
}
