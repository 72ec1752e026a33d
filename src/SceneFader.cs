/*
 * Full-screen mask that fades by tweening alpha. fadeOut raises alpha from 0 to 1 using the
 * tween's current duration and keeps the object. fadeIn lowers it from 1 to 0 over the given
 * duration, then runs completion and destroys the fader.
 */
using System;
using UnityEngine;

public class SceneFader : MonoBehaviour
{
    public UISprite mask;
    public TweenAlpha maskTweenAlpha;

    void Start()
    {
    }

    void Update()
    {

    }

    public virtual void fadeOut(System.Action completion = null)
    {
        this.maskTweenAlpha.enabled = true;
        this.maskTweenAlpha.from = 0f;
        this.maskTweenAlpha.to = 1f;
        this.maskTweenAlpha.SetOnFinished(delegate()
        {
            if (null != completion)
            {
                completion();
            }
        });
        // Resetting starts the tween from its from value, so a reused fader plays the whole fade.
        this.maskTweenAlpha.ResetToBeginning();
        this.maskTweenAlpha.PlayForward();
    }

    public virtual void fadeIn(float duration = 0.5f, System.Action completion = null)
    {
        this.maskTweenAlpha.enabled = true;
        this.maskTweenAlpha.from = 1f;
        this.maskTweenAlpha.to = 0f;
        this.maskTweenAlpha.duration = duration;
        this.maskTweenAlpha.SetOnFinished(delegate()
        {
            if (null != completion)
            {
                completion();
            }
            GameObject.Destroy(this.gameObject);
        });
        this.maskTweenAlpha.ResetToBeginning();
        this.maskTweenAlpha.PlayForward();
    }
}
