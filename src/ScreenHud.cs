/*
 * Shows on-screen messages one at a time. show pushes text onto a stack, and Update shows each
 * message for three seconds, fades the background for two, then pops the next message once idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenHud : MonoBehaviour
{
    public static ScreenHud current;

    public string content;

    public UISprite bg;

    public UILabel contentLabel;

    public bool showing;

    public bool fading;

    public float showDuration;

    public float fadeDuration;

    public float showElapsed;

    public Stack<string> contentStack = new Stack<string>();

    /// <summary>
    /// Needs the instance set by Awake. Because a stack is used, the most recent message shows
    /// first: pushing a then b shows b, then a after about five seconds.
    /// </summary>
    public static void show(string content)
    {
        current.contentStack.Push(content);
    }

    protected void Awake()
    {
        current = this;
    }

    void Start()
    {
        contentLabel.text = content;

        showDuration = 3;
        fadeDuration = 2;
    }

    void Update()
    {
        if (showing)
        {
            bg.alpha = 1;

            showElapsed += Time.deltaTime;
            if (showElapsed >= showDuration)
            {
                showing = false;
                fading = true;
            }
        }
        else if (fading)
        {
            if (bg.alpha > 0)
            {
                // Alpha drops by 1 / fadeDuration per second, so a full fade takes fadeDuration
                // seconds.
                bg.alpha -= Time.deltaTime / fadeDuration;
            }
            if (bg.alpha <= 0)
            {
                fading = false;
            }
        }
        else
        {
            // 如果队列里还有未处理的字符串就显示
            if (contentStack.Count > 0)
            {
                content = contentStack.Pop();
                contentLabel.text = content;
                showElapsed = 0;
                showing = true;
            }
            else
            {
                bg.alpha = 0;
            }
        }
    }

    protected void OnDestroy()
    {
        current = null;
    }
}
