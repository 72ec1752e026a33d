/*
 * Wraps a gcloud_voice engine for real-time team voice chat as a scene singleton reached through
 * current. init must run before the room and device methods, which use the engine directly. It
 * runs the Android bridge setup, fetches the engine, sets app and server info, initializes it in
 * real-time mode and hooks the room callbacks. Update polls the engine each frame, and that
 * polling is what delivers those callbacks. Pause and resume follow the app moving to and from the
 * background. Joining a room opens the speaker, and quitting one closes both mic and speaker.
 */
using UnityEngine;

public class GVoiceController: MonoBehaviour {
	public static GVoiceController current;

	/// <summary>
	/// Null until init runs; Update and OnApplicationPause skip their work while it is null.
	/// </summary>
	private gcloud_voice.IGCloudVoice m_voiceengine;

	/// <summary>
	/// Set only at the very end of init, after every setup call and callback hook has run.
	/// </summary>
	public bool isInitialized;

	/*!
	 *  \fn    		void Awake()
	 *  \brief 		Unity message, 初始化
	 *  \details 	
	 *	\param 		none
	 *  \return 	none
	 */

	protected void Awake() { current = this; 
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Poll dispatches the engine's pending events, so the join, quit and member-voice handlers
		// only fire while this component is updating.
		if (m_voiceengine != null)
		{
            m_voiceengine.Poll();
		}
	}

	protected void OnDestroy() {
		current = null;
	}

	public void init() {
		Android_init();
		
		m_voiceengine = gcloud_voice.GCloudVoice.GetEngine();
		
		int ret = 0;
        // The user ID from UserData is passed to the engine, so UserData must be filled before
        // init. Each setup call returns an int code that is only logged, so isInitialized becomes
        // true whatever these codes are.
        ret = m_voiceengine.SetAppInfo("YOUR_GVOICE_APP_ID", "YOUR_GVOICE_APP_KEY", UserData.current.userId.ToString());
		Debug.LogFormat("GVoiceController=> SetAppInfo ret = {0}", ret);

        ret = m_voiceengine.SetServerInfo("udp://cn.voice.gcloudcs.com:10001");
		Debug.LogFormat("GVoiceController=> SetServerInfo ret = {0}", ret);

        ret = m_voiceengine.Init();
		Debug.LogFormat("GVoiceController=> Init ret = {0}", ret);

        ret = m_voiceengine.SetMode(gcloud_voice.GCloudVoiceMode.RealTime);
		Debug.LogFormat("GVoiceController=> SetMode ret = {0}", ret);

        m_voiceengine.OnJoinRoomComplete += onJoinRoom;
        m_voiceengine.OnQuitRoomComplete += onQuitRoom;
        m_voiceengine.OnMemberVoice += onMemberVoice;

		isInitialized = true;
	}

	/// <summary>
	/// Unity calls this when the app goes to or returns from the background. A true value pauses
	/// the engine and false resumes it; before init, both do nothing.
	/// </summary>
	public void OnApplicationPause (bool pauseStatus) {
        Debug.Log("GVoiceController=> OnApplicationPause: " + pauseStatus);
        if (pauseStatus == true)
        {
            //退出到后台
            if (m_voiceengine == null)
            {
                return;
            }
            m_voiceengine.Pause();
        }
        else
        {
            //切换入前台
            if (m_voiceengine == null)
            {
                return;
            }
            m_voiceengine.Resume();
        }
    }


    public void joinRoom(string roomName) {
        // The second argument is a 15000 ms timeout. The outcome arrives later through onJoinRoom,
        // not through this return code.
        int ret = m_voiceengine.JoinTeamRoom(roomName, 15000);
        Debug.LogFormat("GVoiceController=> JoinTeamRoom ret = {0}", ret);
    }
    public void quitRoom(string roomName) {
        int ret = m_voiceengine.QuitRoom(roomName, 15000);
        Debug.LogFormat("GVoiceController=> QuitRoom ret = {0}", ret);
    }
    public void openMic() {
        int ret = m_voiceengine.OpenMic();
        Debug.LogFormat("GVoiceController=> OpenMic ret = {0}", ret);
    }
    public void closeMic() {
        int ret = m_voiceengine.CloseMic();
        Debug.LogFormat("GVoiceController=> CloseMic ret = {0}", ret);
    }
    public void openSpeaker() {
        int ret = m_voiceengine.OpenSpeaker();
        Debug.LogFormat("GVoiceController=> OpenSpeaker ret = {0}", ret);
    }

    public void closeSpeaker() {
        int ret = m_voiceengine.CloseSpeaker();
        Debug.LogFormat("GVoiceController=> CloseSpeaker ret = {0}", ret);
    }

    private void onJoinRoom(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int memberID) {
        Debug.LogFormat("GVoiceController=> OnJoinRoom: code={0}, roomName={1}, memberId={2}", code, roomName, memberID);
        //加入房间之后开启speaker
        openSpeaker();
    }
    private void onQuitRoom(gcloud_voice.IGCloudVoice.GCloudVoiceCompleteCode code, string roomName, int memberID) {
        Debug.LogFormat("GVoiceController=> OnQuitRoom: code={0}, roomName={1}, memberId={2}", code, roomName, memberID);
        //通常情况下，离开房间之后会关闭mic和speaker
        closeMic();
        closeSpeaker();
    }
    /// <summary>
    /// members holds count pairs laid out flat as member ID then state, so the loop steps by two.
    /// With count 2 it logs indices 0 and 1, then 2 and 3.
    /// </summary>
    private void onMemberVoice(int[] members, int count) {
        for (int i = 0; i < count * 2; i += 2) {
            Debug.LogFormat("GVoiceController=> OnMemberVoice: memberId={0}, state={1}", members[i], members[i + 1]);
        }
    }



	//Android 平台专用
	//调用GVoice Bridge层的方法完成初始化，不需要更改
    private AndroidJavaObject Android_getCurrentActivity()
    {
        // Reads the running activity from Unity's player class so the Java bridge can be bound to
        // it.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        return jo;
    }

    private AndroidJavaObject Android_getGVoiceBridge()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.elronia.gvoicebridge.GVoiceBridge");
        AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("getInstance");
        return jo;
    }

    /// <summary>
    /// Runs first in init, handing the current activity to the bridge's init before the engine is
    /// fetched.
    /// </summary>
    private void Android_init()
    {
        AndroidJavaObject currActivity = Android_getCurrentActivity();
        AndroidJavaObject jo = Android_getGVoiceBridge();
        jo.Call("init", currActivity);
    }
}
