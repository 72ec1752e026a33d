/*
 * Animates a UISprite's fillAmount from src to dst over duration seconds, shaped by an
 * AnimationCurve, then calls completion once. startProgress has to run first, because it stores
 * the sprite and the difference Update uses. For example, with src 0.2, dst 0.8 and a curve value
 * of 0.5, fill is 0.2 + 0.5 × 0.6 = 0.5.
 */
using UnityEngine;

public class RadialProgress : MonoBehaviour
{
    public float srcPercent = 0f;
    public float dstPercent = 1f;

    public float duration = 3f;
    public AnimationCurve curve;

    public bool isActing = true;

    private UISprite _sprite;
    public System.Action completion;

    private float _delta;

    private float _elaspedTime = 0f;

    void Start()
    {
    }

    void Update()
    {
        if (!this.isActing)
        {
            return;
        }
        // A duration of zero or less jumps straight to dst and finishes in the same frame.
        if (0 >= this.duration)
        {
            this._sprite.fillAmount = this.dstPercent;
            this.isActing = false;
            if (null != this.completion)
            {
                this.completion();
            }
            return;
        }
        // Progress is elapsed time over duration, capped at 1. The curve value is also capped at
        // 1, so fill never goes past dst.
        float keyIndex = _elaspedTime / duration;
        if (1f < keyIndex)
        {
            keyIndex = 1f;
        }

        float curveValue = curve.Evaluate(keyIndex);
        if (1 < curveValue)
        {
            curveValue = 1;
        }
        this._sprite.fillAmount = this.srcPercent + curveValue * _delta;
        _elaspedTime += Time.deltaTime;

        // The animation ends only when fill reaches dst, so the curve needs to reach 1 by its end.
        if (Mathf.Approximately(this._sprite.fillAmount, this.dstPercent))
        {
            this._sprite.fillAmount = this.dstPercent;
            this.isActing = false;

            if (null != this.completion)
            {
                this.completion();
            }
        }
    }

    protected void OnEnable()
    {
    }

    public void startProgress(float src, float dst, float duration, System.Action completion)
    {
        this.srcPercent = src;
        this.dstPercent = dst;
        this.duration = duration;
        this.completion = completion;

        this._delta = dst - src;
        this._sprite = this.GetComponent<UISprite>();
        this._elaspedTime = 0f;

        this.isActing = true;
    }
}
