/*
 * Keeps at most one DisableTouch UI object alive through the static current, which it creates with
 * CommonUI.createUI. begin creates it or reuses it and can schedule removal after a period. end
 * removes it at once. removeSelf both destroys the object and clears current, so the next begin
 * builds a new one.
 */
using UnityEngine;

public class DisableTouch : MonoBehaviour {
    public static DisableTouch current;

    public DisableTouch() {
        
    }

    /// <summary>
    /// 立即开始屏蔽用户点击
    /// </summary>
    public static void begin(float period = -1) {
        if (null == current) {
            current = CommonUI.createUI<DisableTouch>();
        }
        current.CancelInvoke("removeSelf");
        if (period > 0) {
            current.Invoke("removeSelf", period);
        }
    }

    /// <summary>
    /// 结束屏蔽用户点击
    /// </summary>
    public static void end()
    {
        if (current!=null) {
            current.removeSelf();
        }
    }
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Stops a pending removeSelf from firing on a destroyed object.
    /// </summary>
    protected void OnDestroy()
    {
        CancelInvoke();
    }

    void removeSelf() {
        Destroy(gameObject);
        current = null;
    }
}
