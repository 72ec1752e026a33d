/*
 * Startup singleton that records the device id, model and OS from SystemInfo, caps the frame rate
 * at 60, sets the cache to 200 MB and passes the persistent data path to CommonInfo. On quit it
 * disconnects the game and room socket channels. On resume it reconnects the game channel if a
 * user is logged in and the channel has dropped. Pressing Escape asks before quitting.
 */
using System.Collections;
using UnityEngine;

public class AppDelegate : MonoBehaviour
{
    public static AppDelegate current;
    public string deviceId;
    public string deviceModel;
    public string operationSystem;

    public SocketManager socket = SocketManager.sharedManager();

    private void Awake()
    {
        current = this;
        deviceId = SystemInfo.deviceUniqueIdentifier;
        deviceModel = SystemInfo.deviceModel;
        operationSystem = SystemInfo.operatingSystem;
        Debug.LogFormat("\nDeviceId:{0}\nDeviceModel:{1}\nOS:{2}", deviceId, deviceModel, operationSystem);

        Application.targetFrameRate = 60;
        // Change Cache
        Caching.maximumAvailableDiskSpace = 200 * 1024 * 1024; // 200M
        // Change DataPath
        CommonInfo.appPersistentDataPath = Application.persistentDataPath;

        // The Loom object becomes a child of this one, so it moves and is destroyed with this
        // object's hierarchy.
        Loom thread = Loom.Current;
        thread.gameObject.transform.parent = this.gameObject.transform;
    }

    // Application Quit
    void OnApplicationQuit()
    {
        Debug.Log("app will quit");
        SocketManager.sharedManager().gameChannel.disconnectFromServer(null);
        SocketManager.sharedManager().roomChannel.disconnectFromServer(null);
    }

    void OnApplicationPause(bool pause)
    {
		if(!pause)
		{
            // A userId above zero counts as logged in. The user is bound again inside the reset
            // callback, so binding only starts after the socket reset finishes. Both bind results
            // are ignored.
            if (UserData.current.userId > 0 && !SocketManager.sharedManager().gameChannel.isConnected())
            {
                Debug.Log("OnApplicationPause=> resetSocket");
                SocketManager.sharedManager().gameChannel.resetSocket(delegate() {
                    SocketManager.sharedManager().bindUser_gameChannel(delegate(Hashtable successInfo) {
                    }, delegate(Hashtable failureInfo) {
                    });
                });
            }
		}
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OSD confirmOsd = OSD.showConfirmOsd(Localization.Get("ui_quit", true));
            // The confirm button removes the dialog before quitting. Dismissing it some other way
            // leaves the app running.
            confirmOsd.btn1Block = delegate()
            {
                GameObject.Destroy(confirmOsd.gameObject);
                Application.Quit();
            };
        }
    }
}
