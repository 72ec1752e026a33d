/*
 * Animates a UILabel's number from one value to another over a set duration, after an optional
 * delay. It is driven by unscaled time, so it also runs while Time.timeScale is 0. startChange
 * stores the parameters and starts the coroutine, which writes every intermediate value through
 * showDisplayStr in the chosen display mode. It needs a UILabel on the same object.
 */
using UnityEngine;
using System.Collections;

/*
 * 数值标签，以一段时间显示数值的转变
 */
public class LabelNumberChange : MonoBehaviour {
	public long from;
	public long to;
	public float duration;
    public float preDly;
    public kDisplayMode displayMode;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void startChange(long from, long to, float duration, float preDly=0) {
		this.from = from;
		this.to = to;
		this.duration = duration;
        this.preDly = preDly;

        // When from equals to, nothing is written, so the label keeps its current text.
        if (from == to) {
            return;
        }

        if (gameObject.activeInHierarchy==true) {
            // A change still running gives way to this one.
            StopAllCoroutines();
            StartCoroutine(changeTask());
        }
        else {
            // A coroutine cannot start on an inactive object, so the target is written at once, in
            // plain number form whatever displayMode is.
            GetComponent<UILabel>().text = to.ToString();
        }
	}

    IEnumerator changeTask() {
        float eclapsed = 0;
        yield return new WaitForSecondsRealtime(preDly);

        while (eclapsed < duration) {
			eclapsed += Time.unscaledDeltaTime;
			var percent = eclapsed / duration;
			if (percent >= 1) {
				percent = 1;
			}

            // The float Lerp can drift past the bounds for large longs, so the ceilinged value is
            // clamped to the from-to range. From 0 to 100 over 2 seconds, 0.5 seconds in gives 25.
            float val = Mathf.Lerp(from, to, percent);
            long displayVal = (long)System.Math.Ceiling (val);  

            //保证不会在合适范围之外
            if (from < to)
            {
                if (displayVal > to)
                {
                    displayVal = to;
                }

                if (displayVal < from)
                {
                    displayVal = from;
                }
            }
            else if (from > to)
            {
                if (displayVal > from)
                {
                    displayVal = from;
                }

                if (displayVal < to)
                {
                    displayVal = to;
                }
            }

			showDisplayStr(displayVal);
			yield return 0;
		}

		// Guarantees the label ends on the exact target. A duration of zero or less skips the loop
		// and lands here directly.
		showDisplayStr(to);
	}

	void showDisplayStr(long displayVal) {
        string displayStr = string.Empty;
		switch (displayMode) {
			case kDisplayMode.timeMinSec:
				// Minutes are not wrapped into hours. 125 shows as "02:05" and 3725 as "62:05".
				var ts = new System.TimeSpan(0, 0, (int)displayVal);
				displayStr = string.Format("{0:d2}:{1:d2}", (int)(ts.TotalMinutes), ts.Seconds);
				break;

            case kDisplayMode.number:
			default:
                displayStr = displayVal.ToString();
                break;
		}

		GetComponent<UILabel>().text = displayStr;
    }

    public enum kDisplayMode { 
        number,
        timeMinSec,
    }
}
