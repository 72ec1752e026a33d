/*
 * Drives the login scene from stored or entered credentials to the menu scene. A login, a
 * registration or the saved account and hashed password read at start go through HTTP, then server
 * selection, which saves the credentials and server id and may show a notice first. After that a
 * coroutine opens the game socket, resolves and binds the user id, loads the profile into UserData
 * and switches to MenuScene. current is set in Awake and cleared in OnDestroy, so panels reach the
 * controller only while the scene lives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayerPrefs = UnityEngine.PlayerPrefs;

public class LoginSceneController : MonoBehaviour
{
    public static LoginSceneController current;

    public LoginPanel loginPanel;
    public RegPanel regPanel;
    public ServerPanel serverPanel;

    [SerializeField]
    private string serverUrl;
    [SerializeField]
    private int serverPort;

    public string loginAccount;
    private string loginPw;
    private int loginAccountId;

    public UILabel versionLabel;

    protected void Awake()
    {
        current = this;
        // The fader starts with its mask fully opaque before fading in over one second.
        SceneFader fader = CommonUI.createUI<SceneFader>();
        fader.mask.alpha = 1.0f;
        fader.fadeIn(1.0f);
    }

    // Use this for initialization
    void Start()
    {
        versionLabel.text = string.Format("V{0}", Application.version);
        autoLogin();
    }

    // Update is called once per frame
    void Update()
    {

    }

    protected void OnDestroy()
    {
        current = null;
    }

    [System.Serializable]
    public class NoticeBoardResp : HttpResp
    {
        public string text;
        public bool forceStop;
    }

    #region 自动登录
    void autoLogin()
    {
        loginAccount = PlayerPrefs.GetString("account", string.Empty);
        loginPw = PlayerPrefs.GetString("pw", string.Empty);
        
        // Both an account and a stored hash are needed; either missing falls back to the login
        // panel, and a failed automatic login does the same.
        if (string.IsNullOrEmpty(loginAccount) || string.IsNullOrEmpty(loginPw))
        {
            //auto login failed
            Debug.Log("Auto Login Failed");
            loginPanel.gameObject.SetActive(true);
        }
        else
        {
            LoginReq data = new LoginReq();
            data.account = loginAccount;
            data.passwd = loginPw;

            HttpController.current.login(data, delegate (LoginResp resp)
            {
                // Here the saved values already sit in loginAccount and loginPw, so only the id is
                // taken from the reply.
                loginAccountId = resp.accountId;
                onLoginSuccess(true);
            },
            delegate(LoginResp resp){
                loginPanel.gameObject.SetActive(true);
            });
        }
    }
    #endregion

    #region 登录相关
    [System.Serializable]
    public class LoginReq
    {
        public string account;
        public string passwd;//md5加密
    }

    [System.Serializable]
    public class LoginResp : HttpResp
    {
        public int accountId;
    }
    public void login(string account,string md5Pw)
    {
        LoginReq data = new LoginReq();
        data.account = account;
        data.passwd = md5Pw;

        HttpController.current.login(data, delegate (LoginResp resp)
        {
            // Credentials are kept only after the server accepts them, so selectServer later saves
            // a working pair for the next automatic login.
            loginAccount = account;
            loginPw = md5Pw;
            loginAccountId = resp.accountId;
            onLoginSuccess(false);
        }, null);
    }
    #endregion

    #region 注册相关
    [System.Serializable]
    public class RegReq
    {
        public string account;
        public string passwd;//md5加密
    }

    [System.Serializable]
    public class RegResp : HttpResp
    {
        public int accountId;
    }

    public void register(string account,string md5Pw)
    {
        RegReq data = new RegReq();
        data.account = account;
        data.passwd = md5Pw;

        HttpController.current.register(data, delegate (RegResp resp)
        {
            // A successful registration is treated as a login with the new account.
            loginAccount = account;
            loginPw = md5Pw;
            loginAccountId = resp.accountId;
            onLoginSuccess(false);
        }, null);
    }
    #endregion

    #region 选服相关
    [System.Serializable]
    public class SelectServerReq
    {
        public int serverId;
    }

    [System.Serializable]
    public class SelectServerResp : HttpResp
    {
        public string url;
        public int port;
        public string notice;
        public bool forceStop;
    }

    /// <summary>
    /// Whether automatic or manual, a successful login selects server 1.
    /// </summary>
    void onLoginSuccess(bool auto)
    {
        selectServer(1);
    }

    public void selectServer(int serverId)
    {
        SelectServerReq data = new SelectServerReq();
        data.serverId = serverId;

        HttpController.current.selectServer(data, delegate (SelectServerResp resp)
        {
            serverUrl = resp.url;
            serverPort = resp.port;

            // Saved only after the server choice succeeds; autoLogin reads these same keys next
            // time.
            PlayerPrefs.SetString("account", loginAccount);
            PlayerPrefs.SetString("pw", loginPw);
            PlayerPrefs.SetInt("server", serverId);
            PlayerPrefs.Save();

            if (!string.IsNullOrEmpty(resp.notice))
            {
                NoticeBoard noticeBoard = CommonUI.createUI<NoticeBoard>();
                noticeBoard.noticeText = resp.notice;
                // With a notice, loading continues only after the player closes the board.
                noticeBoard.onExit = delegate()
                {
                    StartCoroutine(onSelectServerSuccessTask());
                };
            }
            else
            {
                StartCoroutine(onSelectServerSuccessTask());
            }
        }, null);
    }
    #endregion

    IEnumerator onSelectServerSuccessTask()
    {
        LoadingPanel.show(30, 1);
        // Steps run strictly in order: the user id from connectServer and the socket binding exist
        // before the profile is requested.
        yield return StartCoroutine(connectServer());
        yield return StartCoroutine(fetchUserProfile());
        UserData.current.onLogin();
        Director.current.replaceSceneAsync("MenuScene", true);
        LoadingPanel.remove();
    }

    //连接socket服务器
    IEnumerator connectServer()
    {
        bool done = false;

        // Both outcomes set done so the wait ends; a failed connect does not stop the sequence,
        // and the next request runs anyway.
        SocketManager.sharedManager().gameChannel.connectToServer(serverUrl, serverPort, delegate ()
        {
            Debug.Log("Socket connect success!");
            done = true;
        }, delegate ()
        {
            Debug.Log("Socket connect failed!");
            done = true;
        });

        yield return new WaitUntil(() => done);
        // done is reset after each wait so one flag can gate the next request.
        done = false;

        SocketManager.sharedManager().fetchUserId(loginAccount, loginAccountId,
            delegate (Hashtable successInfo)
            {
                UserData.current.userId = successInfo.intForKey("userId");
                done = true;
            },
            onLoginFailed);

        yield return new WaitUntil(() => done);
        done = false;

        SocketManager.sharedManager().bindUser_gameChannel(delegate (Hashtable successInfo)
        {
            done = true;
        }, onLoginFailed);
        yield return new WaitUntil(() => done);
    }

    //获取用户数据
    IEnumerator fetchUserProfile()
    {
        bool done = false;
        SocketManager.sharedManager().fetchUserProfile(delegate (Hashtable successInfo)
        {
            UserData ud = UserData.current;
            ud.coin = successInfo.intForKey("coin");
            ud.crystal = successInfo.intForKey("crystal");
            ud.diamond = successInfo.intForKey("diamond");
            // Missing keys fall back to defaults: level 1, an empty list for each list, and a
            // fixed default skin id.
            ud.lv = successInfo.intForKey("level", 1);
            ud.exp = successInfo.intForKey("exp");
            ud.trophy = successInfo.intForKey("trophy");
            ud.nickname = successInfo.strForKey("nickName");

            ud.rank = successInfo.intForKey("rank");

            ud.skinInUse = successInfo.intForKey("skinId", 400001);
            ud.skinList = successInfo.valueForKey<List<SkinInfo>>("skinList", new List<SkinInfo>());
            ud.runeList = successInfo.valueForKey<List<PropInfo>>("runeList", new List<PropInfo>());
            ud.runeStorage = successInfo.valueForKey<List<PropInfo>>("runeStorage", new List<PropInfo>());
            ud.sortRuneStorage();

            ud.extraAwardCnt = successInfo.intForKey("extraAwardCnt");
            ud.friendList = successInfo.valueForKey<List<int>>("friendList", new List<int>());

            done = true;
        }, onLoginFailed);

        yield return new WaitUntil(() => done);
    }

    // A step of the login that fails ends it: its error shows, and the login panel is back for another try.
    void onLoginFailed(Hashtable failureInfo)
    {
        // Stopping every coroutine ends the pending sequence, so the remaining steps and the scene
        // switch never run.
        StopAllCoroutines();
        LoadingPanel.remove();
        // Shows the server's errMsg, or the localized unknownError text when the reply has none.
        OSD.showHintOsd(failureInfo.valueForKey("errMsg", Localization.Get("unknownError", true)));
        regPanel.gameObject.SetActive(false);
        loginPanel.gameObject.SetActive(true);
    }
}
