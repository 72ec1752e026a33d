// Stand-in for NGUI's helper classes NGUITools, NGUIText and NGUIMath: child creation and removal,
// hex colour parsing, the UI sound volume, and placing a UI object over a point of the 3D world.
using UnityEngine;

public static class NGUITools
{
	// The volume of UI sounds (there is no audio; the value is kept).
	public static float soundVolume { get; set; } = 1f;

	// A copy of prefab as a child of parent, at the parent's origin with unit scale, on its layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Detaches every child at once (so the parent is empty right away) and destroys it.
	public static void DestroyChildren(Transform t)
	{
		if (t == null) return;
		while (t.childCount > 0)
		{
			Transform child = t.GetChild(0);
			child.parent = null;
			Object.Destroy(child.gameObject);
		}
	}

	public static T AddMissingComponent<T>(this GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		return comp;
	}

	// RRGGBB at offset.
	public static Color ParseColor(string text, int offset) { return NGUIText.ParseColor24(text, offset); }
}

public static class NGUIText
{
	static int HexDigit(char ch)
	{
		if (ch >= '0' && ch <= '9') return ch - '0';
		if (ch >= 'a' && ch <= 'f') return ch - 'a' + 10;
		if (ch >= 'A' && ch <= 'F') return ch - 'A' + 10;
		return 0;
	}

	static float Channel(string text, int at)
	{
		int v = (HexDigit(text[at]) << 4) | HexDigit(text[at + 1]);
		return v / 255f;
	}

	// RRGGBB at offset; alpha 1.
	public static Color ParseColor24(string text, int offset)
	{
		return new Color(Channel(text, offset), Channel(text, offset + 2), Channel(text, offset + 4), 1f);
	}

	// RRGGBBAA at offset.
	public static Color ParseColor32(string text, int offset)
	{
		return new Color(Channel(text, offset), Channel(text, offset + 2), Channel(text, offset + 4), Channel(text, offset + 6));
	}
}

public static class NGUIMath
{
	// Moves trans to where worldPos, seen through worldCam, appears on the screen of myCam.
	public static void OverlayPosition(Transform trans, Vector3 worldPos, Camera worldCam, Camera myCam)
	{
		Vector3 screen = worldCam.WorldToScreenPoint(worldPos);
		Vector3 ui = myCam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
		Transform parent = trans.parent;
		trans.localPosition = parent != null ? parent.InverseTransformPoint(ui) : ui;
	}
}
