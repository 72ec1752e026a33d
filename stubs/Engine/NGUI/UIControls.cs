// Stand-in for NGUI's EventDelegate and the input controls UIToggle, UIInput, UIProgressBar,
// UIButtonScale and UIPlaySound. They keep their values; UIToggle runs its onChange delegates
// with UIToggle.current set when its value changes, and flips on a click as in NGUI.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public void Execute()
	{
		if (mCallback != null) mCallback();
	}

	// Replaces the list's content with the one callback.
	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		if (callback != null) list.Add(new EventDelegate(callback));
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null) return;
		list.Add(new EventDelegate(callback));
	}

	// Runs every delegate of the list, over a copy so a callback may change the list.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
			if (del != null) del.Execute();
	}
}

public class UIToggle : MonoBehaviour
{
	// The toggle whose onChange delegates are running.
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			UIToggle before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; }
		}
	}

	void OnClick()
	{
		if (enabled) value = !value;
	}
}

public class UIInput : MonoBehaviour
{
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set { mValue = value ?? ""; }
	}
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UIButtonScale : MonoBehaviour
{
}

public class UIPlaySound : MonoBehaviour
{
}
