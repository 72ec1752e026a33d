// Stand-in for NGUI's widget classes (UIRect, UIWidget, UIBasicSprite, UISprite, UITexture, UILabel,
// UIPanel, UIRoot). Nothing is drawn: each widget keeps the values the game sets (text, colour, alpha,
// sprite name, fill amount, size, depth) so the game and the host can read them back.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	Color mColor = Color.white;
	int mWidth = 100;
	int mHeight = 100;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }

	// Widgets here are centre-pivoted, so the middle of the rectangle is the local origin.
	public Vector3 localCenter { get { return new Vector3(0f, 0f, 0f); } }
}

public class UIBasicSprite : UIWidget
{
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UISprite : UIBasicSprite
{
	public string spriteName { get; set; }
}

public class UITexture : UIBasicSprite
{
	public Texture mainTexture { get; set; }
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
}

public class UIPanel : UIRect
{
	float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth { get; set; }

	// The panel does not clip, so its area is the whole screen in UI units (the UIRoot's height,
	// the width by the screen's aspect), centred on the panel. Order: bottom-left, top-left,
	// top-right, bottom-right.
	public Vector3[] worldCorners
	{
		get
		{
			UIRoot root = GetComponentInParent<UIRoot>();
			float h = root != null ? root.activeHeight : Screen.height;
			float w = Screen.height > 0 ? h * Screen.width / Screen.height : h;
			float x = w * 0.5f, y = h * 0.5f;
			Transform t = transform;
			return new Vector3[] {
				t.TransformPoint(new Vector3(-x, -y, 0f)),
				t.TransformPoint(new Vector3(-x, y, 0f)),
				t.TransformPoint(new Vector3(x, y, 0f)),
				t.TransformPoint(new Vector3(x, -y, 0f)),
			};
		}
	}
}

public class UIRoot : MonoBehaviour
{
	static readonly List<UIRoot> mList = new List<UIRoot>();

	// The enabled roots. Every real scene has a UI Root; a blank scene's root object carries one
	// for the scene's UI, and the first use makes a "UI Root" with the UI camera (see EnsureStandIn).
	public static List<UIRoot> list
	{
		get
		{
			if (mList.Count == 0) EnsureStandIn();
			return mList;
		}
	}

	public int manualHeight = 720;

	public int activeHeight { get { return manualHeight; } }

	void OnEnable() { if (!mList.Contains(this)) mList.Add(this); }
	void OnDisable() { mList.Remove(this); }
	void OnDestroy() { mList.Remove(this); }

	static bool mMaking;

	// Makes "UI Root" (UIRoot) with a child "Camera" (an orthographic Camera + UICamera) in the
	// active scene when no root or UI camera is enabled, as each real scene holds one.
	internal static void EnsureStandIn()
	{
		if (mMaking) return;
		mList.RemoveAll(r => r == null);
		UICamera.PruneList();
		if (mList.Count > 0 && UICamera.RawList.Count > 0) return;
		mMaking = true;
		try
		{
			// the camera gets a "UI Root" of its own; a placeholder scene's root (a UIRoot too) holds the scene's UI
			UIRoot root = mList.Find(r => r.name == "UI Root");
			if (root == null)
			{
				GameObject go = new GameObject("UI Root");
				go.layer = 5;
				root = go.AddComponent<UIRoot>();
				if (root.isActiveAndEnabled && !mList.Contains(root)) mList.Add(root);
			}
			if (UICamera.RawList.Count == 0)
			{
				GameObject camGo = new GameObject("Camera");
				camGo.layer = 5;
				camGo.transform.parent = root.transform;
				Camera c = camGo.AddComponent<Camera>();
				c.orthographic = true;                      // one world unit = one UI pixel
				c.orthographicSize = root.activeHeight * 0.5f;
				UICamera cam = camGo.AddComponent<UICamera>();
				if (cam.isActiveAndEnabled && !UICamera.RawList.Contains(cam)) UICamera.RawList.Add(cam);
			}
		}
		finally
		{
			mMaking = false;
		}
	}
}
