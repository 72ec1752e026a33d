/*
 * Server picker for the login scene. ServerPanel builds a fixed list of three servers (ids 1 to 3,
 * named Server_1 to Server_3), shows the one matching curServerId or the first, and fills a scroll
 * list with one ServerItem per entry. Clicking an item makes it current and hides the list; OK
 * asks LoginSceneController.current to select the current id.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerItem : MonoBehaviour
{
    public ServerPanel panel;
    public UILabel nameLabel;
    public UILabel statusLabel;
    public ServerInfo info;

	// Use this for initialization
	void Start ()
    {
        if (info == null)
            return;

        nameLabel.text = info.serverName;
        // The status text is fixed rather than taken from info.
        statusLabel.text = "good";
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    void OnClick()
    {
        panel.selectItem(this);
    }
}

public class ServerPanel : MonoBehaviour
{
    public GameObject currentNode;
    public GameObject serverListNode;
    public GameObject itemPrefab;
    public GameObject okBtn;
    public GameObject changeServerBtn;

    public UILabel curNameLabel;
    public UILabel curStatusLabel;

    public MyScrollView scrollView;

    public int curServerId;//当前选中的服务器id

    protected void Awake()
    {
        UIEventListener.Get(okBtn).onClick = didPressOkBtn;
        UIEventListener.Get(changeServerBtn).onClick = didPressChangeServerBtn;
    }

    // Use this for initialization
    void Start()
    {
        List<ServerInfo> serverList = new List<ServerInfo>();
        for (int i = 0; i < 3; ++i)
        {
            ServerInfo si = new ServerInfo();
            si.serverId = i + 1;
            si.serverName = string.Format("Server_{0}", si.serverId);
            serverList.Add(si);
        }

        // An unset or unknown curServerId, e.g. 0, falls back to the first server, id 1.
        var curInfo = serverList.Find(info => info.serverId == curServerId);
        if(curInfo == null)
        {
            curInfo = serverList[0];
        }
        refreshCurServer(curInfo);

        showServerList(serverList);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void refreshCurServer(ServerInfo info)
    {
        curServerId = info.serverId;

        curNameLabel.text = info.serverName;
        curStatusLabel.text = "good";
    }

    void showServerList(List<ServerInfo> serverList)
    {
        // The template is activated only while cloning so the copies start active, then hidden
        // again so it never shows in the list.
        itemPrefab.SetActive(true);

        // Adds exactly three items, one for each of the list's three entries by index.
        for (int i = 0; i < 3; ++i)
        {
            GameObject node = NGUITools.AddChild(scrollView.container.gameObject, itemPrefab);
            ServerItem item = node.GetComponent<ServerItem>();
            if (item != null)
            {
                item.info = serverList[i];
            }
        }

        itemPrefab.SetActive(false);
        scrollView.reposition();
    }

    public void selectItem(ServerItem item)
    {
        refreshCurServer(item.info);
        // Closing the list leaves the new choice in the header; nothing is sent until OK is
        // pressed.
        serverListNode.SetActive(false);
    }

    void didPressOkBtn(GameObject btn)
    {
        LoginSceneController.current.selectServer(curServerId);
    }

    void didPressChangeServerBtn(GameObject btn)
    {
        serverListNode.SetActive(true);
    }
}

[System.Serializable]
public class ServerInfo
{
    public int serverId;
    public int ping;
    public string serverName;
}
