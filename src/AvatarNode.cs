/*
 * Drives the main-menu team and matchmaking UI: it restores team and match state from the server
 * on start, keeps the team list and menu layout in step with team notifications, and runs the
 * match flow. A match starts locally or by a teammate notification, which shows the matching
 * panel. On a match-success notification it stores the room and stage, charges the battle type's
 * cost, and runs a coroutine chain that connects and binds the TCP room channel, then starts the
 * UDP lockstep channel, then fills the scene config and switches to the main scene. A connect or
 * bind failure goes through the match-failed path instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AvatarNode : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the player items and BattlePanel reach this node
    /// through it, so they expect it to exist while they run.
    /// </summary>
    public static AvatarNode current;

    public AvatarNodePlayerItem myItem;
    public UIGrid teamContainer;
    public GameObject teammateItemPrefab;
    public GameObject quitTeamBtn;
    public GameObject hintNode;
    public GameObject topNode;
    public GameObject matchingPanel;
    public GameObject cancelMatchBtn;

    /// <summary>
    /// Set when a match starts, whether locally or from a teammate notification, and reset to
    /// unknown on cancel or failure. It is read on match success to pick the charge and is copied
    /// into the scene config.
    /// </summary>
    public kBattleType battleType;
    public kMatchStatus matchStatus;

    /// <summary>
    /// Filled from the match-success payload and read later by enterGame, once both channels are
    /// connected.
    /// </summary>
    int roomId;
    int stageId;

    protected void Awake()
    {
        current = this;
        UIEventListener.Get(quitTeamBtn).onClick = didPressQuitTeamBtn;
        UIEventListener.Get(cancelMatchBtn).onClick = didPressCancelMatchBtn;

        // All six observers are removed together by the single removeObserver call in OnDestroy.
        NotificationCenter.DefaultCenter().addObserver(this,"refreshTeam", didRecvNotify_refreshTeam);
        NotificationCenter.DefaultCenter().addObserver(this,"teamInvitation", didRecvNotify_teamInvitation);
        NotificationCenter.DefaultCenter().addObserver(this,"teamStartMatch", didRecvNotify_teamStartMatch);
        NotificationCenter.DefaultCenter().addObserver(this,"teamCancelMatch", didRecvNotify_teamCancelMatch);
        NotificationCenter.DefaultCenter().addObserver(this,"matchSuccess", didRecvNotify_matchSuccess);
        NotificationCenter.DefaultCenter().addObserver(this,"matchFailed", didRecvNotify_matchFailed);
    }

	void Start () 
    {
        myItem.info = PlayerCache.current.getMyInfo();

        // Restores state when the menu is built while the player is already in a team or match. No
        // failure handler is passed.
        SocketManager.sharedManager().fetchTeamInfo(
            delegate(Hashtable successInfo) {
                var teamLeader = successInfo.intForKey("teamLeader");
                var teammates = successInfo.valueForKey<List<int>>("teammates", null);
                Debug.Log("teammates cnt = " + teammates.Count);
                refreshTeam(teamLeader, teammates);

                // Missing keys fall back to unknown and ready, so a payload without them leaves
                // the matching panel hidden.
                battleType = successInfo.valueForKey("battleType", kBattleType.unknown);
                matchStatus = successInfo.valueForKey("status", kMatchStatus.ready);

                if (matchStatus == kMatchStatus.matching)
                {
                    matchingPanel.SetActive(true);
                    // Only a player reported as team leader gets the cancel button back.
                    cancelMatchBtn.SetActive(UserData.current.isTeamLeader());
                }
            }, null);
	}
	
    void Update () {
	
	}

    protected void OnDestroy()
    {
        NotificationCenter.DefaultCenter().removeObserver(this);
        current = null;
    }

    void refreshTeam(int leader, List<int> teammates)
    {
        // The team model is updated first so that isTeamLeader, isInTeam and the teammate list
        // below already reflect the new data.
        UserData.current.team.refresh(leader, teammates);
        myItem.isLeader = UserData.current.isTeamLeader();
        myItem.refresh();

        // Rows are rebuilt when the player infos arrive. Old children are destroyed first so
        // repeated refreshes do not stack rows, and the template is active only while cloning so
        // the clones start active and the template stays hidden.
        PlayerCache.current.fetchPlayerInfoList(UserData.current.team.teammates,
            delegate(List<PlayerInfo> infos) {
                NGUITools.DestroyChildren(teamContainer.transform);
                teammateItemPrefab.SetActive(true);
                for (int i=0; i<infos.Count; i++)
                {
                    var obj = NGUITools.AddChild(teamContainer.gameObject, teammateItemPrefab);
                    var item = obj.GetComponent<AvatarNodePlayerItem>();
                    if(item != null)
                    {
                        item.info = infos[i];
                        // Each row compares its own id with the leader id passed in, so the
                        // leader's crown follows this call's data.
                        item.isLeader = item.info.playerId == leader;
                        item.refresh();
                    }
                }
                teammateItemPrefab.SetActive(false);
                teamContainer.Reposition();
        }, true);

        // The layout is chosen right away from the updated model and does not wait for the
        // asynchronous row rebuild.
        if (UserData.current.isInTeam())
        {
            if (UserData.current.isTeamLeader())
                onCreateTeam();
            else
                onJoinTeam();
        }
        else
        {
            onLeaveTeam();
        }
    }

    void didPressQuitTeamBtn(GameObject btn)
    {
        if (!UserData.current.isInTeam())
            return;

        SocketManager.sharedManager().quitTeam(
            delegate(Hashtable successInfo) 
            {
                // Leader 0 and a null list clear the team locally, and only after the server
                // confirms the quit.
                refreshTeam(0, null);
            },
            delegate(Hashtable failureInfo) { });
    }

    void didPressCancelMatchBtn(GameObject btn)
    {
        // Players who are solo or who lead a team may cancel; a plain member returns here.
        if (UserData.current.isInTeam() && !UserData.current.isTeamLeader())
            return;

        SocketManager.sharedManager().cancelMatch(battleType,
            delegate(Hashtable successInfo) 
            {
                matchingPanel.SetActive(false);
                battleType = kBattleType.unknown;
            },
            delegate(Hashtable failureInfo) { });
    }

    /// <summary>
    /// A leader gets the same layout as a player with no team: all menu buttons are shown and the
    /// member-only quit button, top node and hint are hidden.
    /// </summary>
    void onCreateTeam()
    {
        var menuCtrl = MenuSceneController.current;

        quitTeamBtn.SetActive(false);
        topNode.SetActive(false);
        hintNode.SetActive(false);

        menuCtrl.startGameBtn.SetActive(true);
        menuCtrl.settingBtn.SetActive(true);
        menuCtrl.runeBtn.SetActive(true);
        menuCtrl.skinBtn.SetActive(true);
        menuCtrl.shopBtn.SetActive(true);
        menuCtrl.leaderBorardBtn.SetActive(true);
        menuCtrl.signBtn.SetActive(true);
        menuCtrl.friendBtn.SetActive(true);
        menuCtrl.moneyNode.gameObject.SetActive(true);
    }

    /// <summary>
    /// A member loses every menu button and gets the quit button and hint. Any open friend,
    /// leaderboard, sign or battle panel is destroyed so those screens cannot stay in use.
    /// </summary>
    public void onJoinTeam()
    {
        var menuCtrl = MenuSceneController.current;

        quitTeamBtn.SetActive(true);
        topNode.SetActive(true);
        hintNode.SetActive(true);

        menuCtrl.startGameBtn.SetActive(false);
        menuCtrl.settingBtn.SetActive(false);
        menuCtrl.runeBtn.SetActive(false);
        menuCtrl.skinBtn.SetActive(false);
        menuCtrl.shopBtn.SetActive(false);
        menuCtrl.leaderBorardBtn.SetActive(false);
        menuCtrl.signBtn.SetActive(false);
        menuCtrl.friendBtn.SetActive(false);
        menuCtrl.moneyNode.gameObject.SetActive(false);

        if (FriendPanel.current != null)
            Destroy(FriendPanel.current.gameObject);
        if (LeaderBoard.current != null)
            Destroy(LeaderBoard.current.gameObject);
        if (SignPanel.current != null)
            Destroy(SignPanel.current.gameObject);
        if (BattlePanel.current != null)
            Destroy(BattlePanel.current.gameObject);
    }

    public void onLeaveTeam()
    {
        var menuCtrl = MenuSceneController.current;

        quitTeamBtn.SetActive(false);
        topNode.SetActive(false);
        hintNode.SetActive(false);

        menuCtrl.startGameBtn.SetActive(true);
        menuCtrl.settingBtn.SetActive(true);
        menuCtrl.runeBtn.SetActive(true);
        menuCtrl.skinBtn.SetActive(true);
        menuCtrl.shopBtn.SetActive(true);
        menuCtrl.leaderBorardBtn.SetActive(true);
        menuCtrl.signBtn.SetActive(true);
        menuCtrl.friendBtn.SetActive(true);
        menuCtrl.moneyNode.gameObject.SetActive(true);
    }

    void didRecvNotify_refreshTeam(Notification noti)
    {
        var teamLeader = noti.userInfo.intForKey("teamLeader");
        var teammates = noti.userInfo.valueForKey<List<int>>("teammates", null);
        refreshTeam(teamLeader, teammates);
    }

    /// <summary>
    /// Invitations are dropped while in a team, while matching, outside the menu scene, or when an
    /// invitation popup is already open.
    /// </summary>
    void didRecvNotify_teamInvitation(Notification noti)
    {
        if (UserData.current.isInTeam())
            return;

        if (matchingPanel.active)
            return;

        if (Director.current.getFrontSceneName() == "MenuScene"
            && null == TeamInvitation.current)
        {
            int inviterId = noti.userInfo.intForKey("userId");
            var ui = CommonUI.createUI<TeamInvitation>();
            ui.inviterId = inviterId;
        }
    }

    void didRecvNotify_teamStartMatch(Notification noti)
    {
        matchingPanel.SetActive(true);
        // A teammate-started match hides cancel, because only the leader may cancel.
        cancelMatchBtn.SetActive(false);
        // When the payload has no battle type, ranking is assumed.
        battleType = noti.userInfo.valueForKey("battleType", kBattleType.ranking);
    }

    void didRecvNotify_teamCancelMatch(Notification noti)
    {
        matchingPanel.SetActive(false);
        battleType = kBattleType.unknown;
    }

    public void startMatch(kBattleType type)
    {
        // Uses the same rule as cancelling: solo players and leaders only.
        if (UserData.current.isInTeam() && !UserData.current.isTeamLeader())
            return;

        SocketManager.sharedManager().startMatch(type,
            delegate(Hashtable successInfo) 
            {
                // State changes only after the server reports success. No failure handler is
                // given, so a rejected start leaves the UI unchanged.
                battleType = type;
                matchingPanel.SetActive(true);
                cancelMatchBtn.SetActive(true);
            }, null);
    }

    void didRecvNotify_matchSuccess(Notification noti)
    {
        // A payload-less notification is ignored completely, with no charge and no connect
        // attempt.
        if (noti.userInfo == null)
            return;

        roomId = noti.userInfo.intForKey("roomId");
        stageId = noti.userInfo.intForKey("stageId");
        var url = noti.userInfo.strForKey("url");
        var tcpPort = noti.userInfo.intForKey("tcpPort");
        var udpPort = noti.userInfo.intForKey("udpPort");

        UnityEngine.Debug.LogFormat("MatchSuccess=> socket:{0}, tcpPort:{1}, udpPort:{2}", url, tcpPort, udpPort);

        // The coroutine connects over the following frames, while the charge and the team clear
        // below happen right away in this frame.
        StartCoroutine(connectServer(url, tcpPort, udpPort));

        switch (battleType)
        {
            case kBattleType.ranking:
            {
                // The counter decrements but never goes below zero: 2 becomes 1, and 0 stays 0.
                if (UserData.current.extraAwardCnt>0)
                    UserData.current.extraAwardCnt--;
            }
            break;

            case kBattleType.tournament:
            {
                // The fee is taken here, on success only; BattlePanel only checked the balance.
                // For example, 1000 coins becomes 700 with the 300 fee.
                UserData.current.coin -= BattlePanel.kTournamentFee;
                MoneyNode.refresh();
            }
            break;

            default:
            break;
        }
            
        // Clears the team model only; the menu layout is left as it is.
        UserData.current.team.refresh(0, null);
    }

    void didRecvNotify_matchFailed(Notification noti)
    {
        // Nothing is read from the notification, which lets the connect helpers pass null. The
        // panel and battle type reset only when the hint's button is pressed.
        var osd = OSD.showHintOsd(Localization.Get("ui_error_matchFail"));
        osd.btn1Block = ()=>
        {
            Destroy(osd.gameObject);
            matchingPanel.SetActive(false);
            battleType = kBattleType.unknown;
        };
    }

    void enterGame()
    {
        var config = Director.current.mainSceneConfig;
        // Cleared first so fields from an earlier game do not carry into this one.
        config.clear();

        config.roomId = roomId;
        config.stageId = stageId;
        config.battleType = battleType;

        Director.current.replaceScene("MainScene");
    }

    /// <summary>
    /// TCP connect and bind must both finish before UDP starts. enterGame is reached only if no
    /// failure callback fired, since those call StopAllCoroutines and that stops this coroutine as
    /// well.
    /// </summary>
    IEnumerator connectServer(string url, int tcpPort, int udpPort)
    {
        yield return StartCoroutine(connectTcp(url, tcpPort));
        yield return StartCoroutine(connectUdp(url, udpPort));

        enterGame();
    }

    IEnumerator connectTcp(string url, int port)
    {
        // Shared with the callbacks, which set it on success. It is reset before binding so the
        // second wait needs its own success.
        bool done = false;

        SocketManager.sharedManager().roomChannel.connectToServer(url, port,
            delegate 
            {
                Debug.Log("Socket Room channel connect success!");
                done = true;
            },
            delegate
            {
                // A failed connect ends the match as a failed one; the game is never entered.
                Debug.LogError("Socket Room channel connect failed!");
                didRecvNotify_matchFailed(null);
                StopAllCoroutines();
            });

        // WaitUntil re-checks the flag once per frame.
        yield return new WaitUntil(()=>done);
        done = false;

        SocketManager.sharedManager().bindUser_roomChannel(
            delegate(Hashtable successInfo)
            {
                Debug.Log("Socket Room channel bind success!");
                done = true;
            },
            delegate(Hashtable failureInfo)
            {
                Debug.LogError("Socket Room channel bind failed!");
                didRecvNotify_matchFailed(null);
                StopAllCoroutines();
            });

        yield return new WaitUntil(()=>done);
    }

    IEnumerator connectUdp(string url, int port)
    {
        // The lockstep channel is started without waiting for a result, and one frame is yielded
        // before enterGame runs.
        SocketManager.sharedManager().lockstepChannel.start(url, port); 

        yield return 0;
    }
}
