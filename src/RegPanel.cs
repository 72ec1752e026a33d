/*
 * Registration form: checks are made in order and the first failure is shown in hintLabel,
 * otherwise the trimmed account and an MD5 hash of the password go to
 * LoginSceneController.current.register. The back button swaps back to the login panel.
 */
using UnityEngine;

public class RegPanel : MonoBehaviour
{
    public UIInput accountInput;
    public UIInput pwInput;
    public UIInput pwConfirmInput;
    public GameObject okBtn;
    public GameObject backBtn;

    public UILabel hintLabel;

    protected void Awake()
    {
        UIEventListener.Get(okBtn).onClick = didPressOkBtn;
        UIEventListener.Get(backBtn).onClick = didPressBackBtn;

        // Starts with no hint; a message appears only after a failed check.
        hintLabel.text = string.Empty;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void didPressOkBtn(GameObject btn)
    {
        string account = accountInput.value.Trim();
        if (string.IsNullOrEmpty(account))
        {
            hintLabel.text = Localization.Get("ui_error_accountEmpty");
            return;
        }

        if (string.IsNullOrEmpty(pwInput.value))
        {
            hintLabel.text = Localization.Get("ui_error_passwordEmpty");
            return;
        }

        // The password is compared and hashed exactly as typed, without trimming, unlike the
        // account.
        if (pwInput.value != pwConfirmInput.value)
        {
            hintLabel.text = Localization.Get("ui_error_passwordNotMatch");
            return;
        }

        LoginSceneController.current.register(account, Utils.md5Encrypt(pwInput.value));
    }

    void didPressBackBtn(GameObject btn)
    {
        LoginSceneController.current.regPanel.gameObject.SetActive(false);
        LoginSceneController.current.loginPanel.gameObject.SetActive(true);
    }
}
