// Stand-in for NGUI's UICamera (the UI event sender) and UIEventListener. There is no screen or
// pointer: the host plays the user through the stand-in-only statics SimulatePress, SimulateClick
// and SimulateDrag, which send the object the same messages a finger on it makes in NGUI
// (OnPress, OnClick, OnDragStart, OnDrag, OnDragEnd, by SendMessage) with currentTouch set while
// they run. UIEventListener receives those messages and calls its delegates.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always,
		BasedOnDelta,
	}

	public class MouseOrTouch
	{
		public Vector2 pos;                 // screen position
		public GameObject last;             // the object the touch is over
		public ClickNotification clickNotification = ClickNotification.Always;

		internal GameObject pressed;        // the object the touch went down on
		internal bool dragStarted;
	}

	static readonly List<UICamera> mList = new List<UICamera>();
	static readonly MouseOrTouch mTouch = new MouseOrTouch();

	// The touch whose event is being sent; null between events, as in NGUI.
	public static MouseOrTouch currentTouch;

	public static GameObject fallThrough;

	public static GameObject selectedObject;

	public static RaycastHit lastHit;

	internal static List<UICamera> RawList { get { return mList; } }

	internal static void PruneList() { mList.RemoveAll(c => c == null); }

	// The enabled UI cameras (a UI Root with one is made on first use when the scene has none).
	public static List<UICamera> list
	{
		get
		{
			PruneList();
			if (mList.Count == 0) UIRoot.EnsureStandIn();
			return mList;
		}
	}

	public static Camera mainCamera
	{
		get
		{
			List<UICamera> l = list;
			return l.Count > 0 ? l[0].cachedCamera : null;
		}
	}

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	void OnEnable() { if (!mList.Contains(this)) mList.Add(this); }
	void OnDisable() { mList.Remove(this); }
	void OnDestroy() { mList.Remove(this); }

	// Casts a ray into the world through each UI camera at a screen position; the hit is kept in
	// lastHit.
	public static bool Raycast(Vector3 inPos)
	{
		foreach (UICamera uic in list)
		{
			Camera cam = uic.cachedCamera;
			if (cam == null) continue;
			Vector3 origin = cam.ScreenToWorldPoint(new Vector3(inPos.x, inPos.y, 0f));
			Ray ray = new Ray(origin, cam.transform.forward);
			if (Physics.Raycast(ray, out lastHit)) return true;
		}
		return false;
	}

	static Vector2 ScreenPosOf(GameObject go)
	{
		Camera cam = mainCamera;
		if (cam == null) return Vector2.zero;
		Vector3 p = cam.WorldToScreenPoint(go.transform.position);
		return new Vector2(p.x, p.y);
	}

	static void Send(GameObject go, string message, object arg)
	{
		if (go == null) return;
		go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}

	// --- Stand-in only: the host's pointer ---

	// Puts the touch down on go (pressed = true) or lifts it (pressed = false). Lifting sends
	// OnDragEnd if the touch was dragged, OnPress(false), and OnClick when the touch was not
	// dragged, is still over the object and clickNotification was not set to None.
	// Returns false when go is missing or inactive, or (on lift) is not the pressed object.
	public static bool SimulatePress(GameObject go, bool pressed)
	{
		if (pressed)
		{
			if (go == null || !go.activeInHierarchy) return false;
			if (mTouch.pressed != null)
			{
				// The one pointer is still down elsewhere: lift it there first, without a click.
				mTouch.clickNotification = ClickNotification.None;
				SimulatePress(mTouch.pressed, false);
			}
			mTouch.pos = ScreenPosOf(go);
			mTouch.last = go;
			mTouch.pressed = go;
			mTouch.dragStarted = false;
			mTouch.clickNotification = ClickNotification.Always;
			selectedObject = go;
			currentTouch = mTouch;
			try { Send(go, "OnPress", true); }
			finally { currentTouch = null; }
			return true;
		}

		if (go == null || mTouch.pressed != go) return false;
		currentTouch = mTouch;
		try
		{
			bool dragged = mTouch.dragStarted;
			if (dragged) Send(go, "OnDragEnd", null);
			Send(go, "OnPress", false);
			if (!dragged && mTouch.clickNotification != ClickNotification.None && mTouch.last == go
				&& go != null && go.activeInHierarchy)
				Send(go, "OnClick", null);
		}
		finally
		{
			mTouch.pressed = null;
			mTouch.dragStarted = false;
			currentTouch = null;
		}
		return true;
	}

	// A tap: press and release on go (OnPress(true), OnPress(false), OnClick).
	public static bool SimulateClick(GameObject go)
	{
		if (!SimulatePress(go, true)) return false;
		SimulatePress(go, false);
		return true;
	}

	// Moves the touch by delta (screen pixels) over go: OnDragStart on the first move, then
	// OnDrag(delta). If go is not held (SimulatePress(go, true)), this is a whole gesture: press,
	// drag, OnDragEnd and release without a click. "over", when given, is the object the finger
	// ends up over (currentTouch.last).
	public static bool SimulateDrag(GameObject go, Vector2 delta, GameObject over = null)
	{
		bool whole = mTouch.pressed != go || go == null;
		if (whole && !SimulatePress(go, true)) return false;
		currentTouch = mTouch;
		try
		{
			if (!mTouch.dragStarted)
			{
				mTouch.dragStarted = true;
				Send(go, "OnDragStart", null);
			}
			mTouch.pos += delta;
			if (over != null) mTouch.last = over;
			Send(go, "OnDrag", delta);
		}
		finally
		{
			currentTouch = null;
		}
		if (whole) SimulatePress(go, false);
		return true;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
