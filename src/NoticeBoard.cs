/*
 * Modal notice: shows noticeText once started and, when OK is pressed, removes itself and then
 * runs onExit if set, letting the caller continue its flow.
 */
using UnityEngine;
using System;

public class NoticeBoard : MonoBehaviour
{
    public UILabel noticeLabel;
    public GameObject okBtn;

    public string noticeText;
    public Action onExit;

    protected void Awake()
    {

        UIEventListener.Get(okBtn).onClick = didPressOkBtn;
    }

    // Use this for initialization
    void Start()
    {
        noticeLabel.text = noticeText;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void didPressOkBtn(GameObject btn)
    {
        GameObject.Destroy(gameObject);
        if(onExit != null)
        {
            onExit();
        }
    }
}
