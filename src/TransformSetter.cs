/*
 * Sets one coordinate of a position or scale. The Vector3 is copied out, changed and assigned
 * back, because editing the returned struct copy would not reach the Transform.
 */
using UnityEngine;

public static class TransformSetter
{
	public static void SetLocalPositionX(Transform tr, float x)
	{
		Vector3 p = tr.localPosition;
		p.x = x;
		tr.localPosition = p;
	}

	public static void SetLocalPositionZ(Transform tr, float z)
	{
		Vector3 p = tr.localPosition;
		p.z = z;
		tr.localPosition = p;
	}

	public static void SetPositionX(Transform tr, float x)
	{
		Vector3 p = tr.position;
		p.x = x;
		tr.position = p;
	}

	public static void SetScaleX(this Transform tr, float x)
	{
		Vector3 s = tr.localScale;
		s.x = x;
		tr.localScale = s;
	}
}
