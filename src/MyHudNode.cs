/*
 * Spawns floating text items as children and moves and scales each one along curves for duration
 * seconds, then destroys it.
 */
using UnityEngine;
using System.Collections;

public class MyHudNode : MonoBehaviour {

	public GameObject itemPrefab;

	public Vector3 dstPos;
	
	public float duration;
	public AnimationCurve posXCurve;
	public AnimationCurve posYCurve;
	public AnimationCurve scaleCurve;
	

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator itemTask(Transform item)
	{
		float elasped = 0f;

		// With a duration of zero or less the loop never runs and the item is destroyed at once.
		// If the item is destroyed elsewhere, the loop stops.
		while(elasped < duration)
		{
			if (null == item)
				break;
			Vector3 curPos = item.position;

			// Each curve gives a fraction of dstPos; e.g. with duration 2 and 1 second elapsed,
			// the curves are sampled at 0.5.
			curPos.x = evaluate(posXCurve, elasped) * dstPos.x;
			curPos.y = evaluate(posYCurve, elasped) * dstPos.y;
		
			item.localPosition = curPos;

			float scale = evaluate(scaleCurve, elasped);
			item.localScale = new Vector3(scale, scale, 1f);

			elasped += Time.deltaTime;
			yield return 0;
		}

		if (null != item)
			GameObject.Destroy (item.gameObject);
	}

	float evaluate(AnimationCurve curve, float elasped)
	{
		float scale = elasped / duration;
		// Clamped so the last frame never samples past the curve's end.
		if (scale > 1f)
			scale = 1f;
		return curve.Evaluate (scale);
	}


	public void showHudText(string text)
	{
		// Nothing is shown while this node is inactive.
		if (this.gameObject.active == false)
			return;

		GameObject go = GameObject.Instantiate (itemPrefab);
		go.SetActive (true);
		CommonUI.addChild (this.gameObject, go);
		// The animation runs as a coroutine on CoroutineHelper.current rather than on this
		// component.
		CoroutineHelper.current.StartCoroutine (itemTask (go.transform));

		UILabel label = go.GetComponent<UILabel> ();
		if (null != label) {
			label.enabled = true;
			label.text = text;
		}
	}
}
