/*
 * Slide-in friend list. On start it tweens the panel in from a hidden placeholder, fetches the
 * friends' player infos, and builds one row per friend with online players first. A search
 * sub-panel looks up a player by text and, on a new valid id, adds it to the local friend list and
 * appends a row. Back slides the panel out and destroys it when the tween ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendPanel : MonoBehaviour {

    [System.Serializable]
    public class SearchPanel
    {
        public GameObject node;
        public UIInput input;
        public GameObject okBtn;
        public GameObject cancelBtn;
    }

    public static FriendPanel current;

    public GameObject addFriendBtn;
    public GameObject backBtn;

    public MyScrollView scrollView;
    public GameObject itemPrefab;
    public GameObject emptyHint;
    public GameObject bg;

    public Transform tweenHidePh;
    public Transform tweenShowPh;
    public TweenPosition tweenPos;

    public SearchPanel searchPanel;

    protected void Awake()
    {
        current = this;
        UIEventListener.Get(addFriendBtn).onClick = didPressAddFriendBtn;
        UIEventListener.Get(backBtn).onClick = didPressBackBtn;

        UIEventListener.Get(searchPanel.okBtn).onClick = didPressSearchOkBtn;
        UIEventListener.Get(searchPanel.cancelBtn).onClick = didPressSearchCancelBtn;
    }

    void Start () 
    {
        // Uses the placeholders' positions as tween ends, so moving them in the scene changes
        // where the panel slides from and to.
        tweenPos.enabled = true;
        tweenPos.from = tweenHidePh.localPosition;
        tweenPos.to = tweenShowPh.localPosition;
        tweenPos.ResetToBeginning();
        tweenPos.PlayForward();

        if (null == UserData.current)
            return;

        PlayerCache.current.fetchPlayerInfoList(UserData.current.friendList,
            delegate(List<PlayerInfo> infos) 
            {
                // Online players sort first, then by ascending id. For example, online 7, offline
                // 3 and online 2 sort as 2, 7, 3.
                infos.Sort((PlayerInfo a, PlayerInfo b) => 
                {
                    if (a.online && !b.online)
                        return -1;
                    else if (!a.online && b.online)
                        return 1;

                    if (a.playerId < b.playerId)
                        return -1;

                    return a.playerId > b.playerId ? 1 : 0;
                });

                showFriendList(infos);
        },
        true);

        // Set from the id list right away, without waiting for the fetched infos.
        emptyHint.SetActive(0 == UserData.current.friendList.Count);
    }
	
    void Update () {
	
	}

    protected void OnDestroy()
    {
        current = null;
    }

    void showFriendList(List<PlayerInfo> playerList)
    {
        // The template is active only while cloning, so it stays hidden in the list afterwards.
        itemPrefab.SetActive(true);

        for (int i=0; i<playerList.Count; i++)
        {
            var info = playerList[i];
            createFriendItem(info);
        }

        itemPrefab.SetActive(false);

        scrollView.reposition();
    }

    void createFriendItem(PlayerInfo info)
    {
        var obj = NGUITools.AddChild(scrollView.container.gameObject, itemPrefab);
        obj.SetActive(true);

        var item = obj.GetComponent<FriendPanelPlayerItem>();
        if(item != null)
        {
            item.info = info;
            item.refresh();
        }
    }

    void didPressAddFriendBtn(GameObject btn)
    {
        searchPanel.node.SetActive(true);
        searchPanel.input.value = string.Empty;
    }

    void didPressBackBtn(GameObject btn)
    {
        // A press is ignored while the tween is mid-flight, which is when its value sits at
        // neither end.
        if(tweenPos.value != tweenPos.from && tweenPos.value != tweenPos.to)
            return;

        tweenPos.enabled = true;
        // Starts from the panel's current spot, so closing works even after a partial open.
        tweenPos.from = bg.transform.localPosition;
        tweenPos.to = tweenHidePh.localPosition;
        tweenPos.ResetToBeginning();
        tweenPos.SetOnFinished( ()=>{
            Destroy(gameObject);
        });
        tweenPos.PlayForward();
    }

    void didPressSearchOkBtn(GameObject btn)
    {
        var val = searchPanel.input.value.Trim();
        if (!string.IsNullOrEmpty(val))
        {
            SocketManager.sharedManager().searchPlayer(val,
                delegate(Hashtable successInfo) 
                {
                    var id = successInfo.intForKey("userId");
                    // Ids of zero or below, and players already listed, add nothing and show no
                    // tip.
                    if(id > 0 && !UserData.current.friendList.Contains(id))
                    {
                        UserData.current.friendList.Add(id);

                        PlayerCache.current.fetchPlayerInfo(id, 
                            delegate(PlayerInfo info) 
                            {
                                createFriendItem(info);
                                scrollView.reposition();
                                emptyHint.SetActive(false);
                            }, true);

                        var tip = Localization.Get("ui_addFriendSuccess");
                        OSD.showHintOsd(tip);
                    }
                }, null);
        }

        // The search box closes at once, whatever the response.
        searchPanel.node.SetActive(false);
    }

    void didPressSearchCancelBtn(GameObject btn)
    {
        searchPanel.node.SetActive(false);
    }

}
