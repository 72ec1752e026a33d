/*
 * Wraps a scroll view and grid, tracks whether the content is moving and, when adjustItemScale is
 * set, enlarges items near the panel centre. Start computes that centre and the panel size along
 * the scroll axis. It then hooks drag, stop and centering callbacks, which switch the scrolling
 * flag. While scrolling is true, Update rescales items and calls onScrolling every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MyScrollView : MonoBehaviour {

	public UIScrollView scroller;
	public UIGrid container;
	public UICenterOnChild centerOnChild;
	public bool adjustItemScale;	// 放大中心元素


	[Header("Runtime")]
	// runtime
	public bool scrolling;
	public Action onScrolling;
	public GameObject centeringObj;
	public Action<GameObject> onCenterBegin;

	private Vector3[] corners = null;
	private Vector3 panelCenter;
	private float panelWidth;
	public float midItemScale = 1f;


	protected void Awake()
	{

	}

	// Use this for initialization
	void Start ()
	{
		corners = scroller.panel.worldCorners;
		// calculate panel center
		Vector3 v2 = corners[2];
		Vector3 v0 = corners[0];
		// Midpoint of opposite corners 0 and 2, converted into this object's local space to match
		// the item positions measured in doAdjustItemScale.
		panelCenter = (v2 + v0) * 0.5f;
		panelCenter = this.transform.InverseTransformPoint (panelCenter);

		if (scroller.canMoveHorizontally) {
			// Needs a UIWidget on this object, and only its size along the scroll direction is
			// kept.
			panelWidth = this.GetComponent<UIWidget> ().localSize.x;
		} else {
			panelWidth = this.GetComponent<UIWidget> ().localSize.y;
		}

		centerOnChild.onCenter = onContainerBeginCenter;
		centerOnChild.onFinished = onContainerFinishCenter;

		scroller.onDragStarted = onScrollerDragStart;
		scroller.onStoppedMoving = onScrollerStopMoving;


		if (adjustItemScale)
			doAdjustItemScale ();

	}
	
	// Update is called once per frame
	void Update ()
	{
		if (scrolling) 
		{
			if (adjustItemScale)
				doAdjustItemScale ();
			if (null != onScrolling)
				onScrolling ();
		}
	}

	/**
	 * scale items by their distance from the panel center
	 */ 
	void doAdjustItemScale ()
	{
		List<Transform> childList = container.GetChildList ();
		foreach (Transform item in childList) {
			if (item.gameObject.activeSelf == false)
				continue;

			Vector3 v = this.transform.InverseTransformPoint (item.position);
			float dt = Vector3.Distance (v, panelCenter);

			if (dt > panelWidth * 0.5f)
				continue;

			// Scale falls linearly from midItemScale at the centre to 1 at half the panel width;
			// e.g. width 400, midItemScale 1.5 and an item 100 away give 1 - 100/200 = 0.5, then 1
			// + 0.5 * 0.5 = 1.25. Items farther out keep their current scale.
			float scale = 1f - dt / (panelWidth * 0.5f);

			float scaleRange = midItemScale - 1f;
			float newScale = scaleRange * scale;
		
			item.transform.localScale = new Vector3 (1, 1, 1) * (1 + newScale);
		}
	}

	public void reposition()
	{
		this.container.Reposition ();
		if (adjustItemScale)
			doAdjustItemScale ();
	}

	void onScrollerDragStart()
	{
		scrolling = true;
	}

	void onScrollerStopMoving()
	{
		scrolling = false;
	}
	
	void onContainerBeginCenter(GameObject obj)
	{
		scrolling = true;

		// onCenterBegin fires only when the centred object changes, not when the same one is
		// centred again.
		if (null == this.centeringObj || !this.centeringObj.Equals (obj)) {
			this.centeringObj = obj;
			if (null != this.onCenterBegin) {
				this.onCenterBegin (obj);
			}
		}
	}

	void onContainerFinishCenter()
	{
		scrolling = false;

		if (adjustItemScale)
			doAdjustItemScale ();
	}
}
