// Stand-in for NGUI: tables, scroll views and centering on a child.
using UnityEngine;

public class UITable : MonoBehaviour
{
	public float cellHeight = 100f;

	// Lays the active children out in one column, top down.
	public void Reposition()
	{
		float y = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeSelf)
				continue;
			child.localPosition = new Vector3(child.localPosition.x, y, child.localPosition.z);
			y -= cellHeight;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragFinished;
	public bool isDragging;
	Vector3 start;

	void Awake()
	{
		start = transform.localPosition;
	}

	public void ResetPosition()
	{
		transform.localPosition = start;
	}

	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;

	public void CenterOn(Transform target)
	{
		// Only calls onCenter; NGUI's CenterOn also springs the scroll view to centre target.
		if (onCenter != null)
			onCenter(target.gameObject);
	}
}
