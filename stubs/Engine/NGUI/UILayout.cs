// Stand-in for NGUI's UIGrid, UIScrollView, UICenterOnChild and SpringPanel, and NGUI HUD Text's
// UIFollowTarget. UIGrid lays its children out in cells; the scroll view does not scroll by
// itself (there is no pointer); CenterOn centres at once and reports onCenter then onFinished;
// UIFollowTarget keeps its object over its target each frame.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine = 0;          // 0: one line
	public bool hideInactive = true;

	protected void Start() { Reposition(); }

	// The children in sibling order (the inactive ones left out when hideInactive).
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (hideInactive && !child.gameObject.activeSelf) continue;
			list.Add(child);
		}
		return list;
	}

	// Puts child n in cell n, filling a row (Horizontal) or a column (Vertical) of maxPerLine
	// cells before starting the next; x grows to the right and y downwards.
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		int x = 0, y = 0;
		foreach (Transform child in list)
		{
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement
	{
		Horizontal,
		Vertical,
		Unrestricted,
	}

	public delegate void OnDragNotification();

	public Movement movement = Movement.Horizontal;
	public OnDragNotification onDragStarted;
	public OnDragNotification onStoppedMoving;

	Vector3 mStartPos;
	bool mStartKept;

	// A scroll view lives on a panel; one is added when the object has none.
	public UIPanel panel
	{
		get
		{
			UIPanel p = GetComponent<UIPanel>();
			if (p == null) p = gameObject.AddComponent<UIPanel>();
			return p;
		}
	}

	public bool canMoveHorizontally
	{
		get { return movement == Movement.Horizontal || movement == Movement.Unrestricted; }
	}

	protected void Awake()
	{
		mStartPos = transform.localPosition;
		mStartKept = true;
	}

	// Back to the place the view started at.
	public void ResetPosition()
	{
		if (mStartKept) transform.localPosition = mStartPos;
	}
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	public OnCenterCallback onCenter;
	public SpringPanel.OnFinished onFinished;

	public GameObject centeredObject { get; private set; }

	// Moves this object (the content) so that target sits on the parent's origin, the middle of
	// the view, then reports it.
	public void CenterOn(Transform target)
	{
		if (target == null) return;
		Transform content = transform;
		Vector3 local = content.InverseTransformPoint(target.position);
		Vector3 offset = content.localRotation * Vector3.Scale(local, content.localScale);
		content.localPosition = new Vector3(-offset.x, -offset.y, content.localPosition.z);
		centeredObject = target.gameObject;
		if (onCenter != null) onCenter(centeredObject);
		if (onFinished != null) onFinished();
	}
}

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;

	protected void Update()
	{
		if (target == null || gameCamera == null || uiCamera == null) return;
		NGUIMath.OverlayPosition(transform, target.position, gameCamera, uiCamera);
		Vector3 p = transform.localPosition;
		p.z = 0f;
		transform.localPosition = p;
	}
}
