/*
 * Tracks a ten-second run allowance. While the button is held it drains by frame time, when
 * released it refills at the same rate, and while disabled it stays frozen.
 */
using UnityEngine;

public class RunTap : MonoBehaviour
{
    public UISprite runningSp;

    public float totalTime;
    public float leftTime;

    public bool isPress;

    [SerializeField]
    private bool isEnable;

    void Start()
    {
        totalTime = 10f;
        leftTime = totalTime;
    }

    void Update()
    {
        if (!isEnable)
        {
            return;
        }

        Character m = Character.current;
        if (isPress)
        {
            // The bound is checked before the change, so leftTime can pass 0 or totalTime by one
            // frame's delta.
            if (leftTime > 0)
            {
                leftTime -= Time.deltaTime;
            }
        }
        else
        {
            if (leftTime < totalTime)
            {
                leftTime += Time.deltaTime;
            }
        }
    }

    void OnPress(bool press)
    {
        isPress = press;
        runningSp.enabled = press;
    }

    public void setEnable(bool val)
    {
        isEnable = val;
        if (!val)
        {
            // Disabling forces a release, so the running sprite hides and draining stops.
            OnPress(false);
        }
    }
}
