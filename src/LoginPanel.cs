/*
 * Handles the login form. The login button passes the trimmed account and Utils.md5Encrypt of the
 * untrimmed password to LoginSceneController, and does nothing if either is empty. The register
 * button hides this panel and shows the registration panel.
 */
using UnityEngine;

public class LoginPanel : MonoBehaviour
{
    public UIInput accountInput;
    public UIInput pwInput;
    public GameObject loginBtn;
    public GameObject regBtn;

    protected void Awake()
    {
        // Assigning onClick replaces any handler these buttons already had.
        UIEventListener.Get(loginBtn).onClick = didPressLoginBtn;
        UIEventListener.Get(regBtn).onClick = didPressRegBtn;
    }

    void Start()
    {
		
    }
	
    void Update()
    {
		
    }

    void didPressLoginBtn(GameObject btn)
    {
        string account = accountInput.value.Trim();
        if (string.IsNullOrEmpty(account))
        {
            return;
        }
        if (string.IsNullOrEmpty(pwInput.value))
        {
            return;
        }
		LoginSceneController.current.login(account, Utils.md5Encrypt(pwInput.value));
    }
	
    void didPressRegBtn(GameObject btn)
    {
		LoginSceneController.current.loginPanel.gameObject.SetActive(false);
		LoginSceneController.current.regPanel.gameObject.SetActive(true);
    }
}
