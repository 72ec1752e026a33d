/*
 * Friend list row that shows online status and offers add, delete and team-invite actions for its
 * player. Each action sends a server request and changes local friend data only in the success
 * callback; a delete also removes the row from its FriendPanel and shows the empty hint when the
 * last friend is gone.
 */
using UnityEngine;
using System.Collections;

public class FriendPanelPlayerItem : PlayerItem {

    [Header("Friend Panel Player Item")]
    public GameObject addBtn;
    public GameObject delBtn;
    public GameObject teamBtn;
    public UISprite statusIcon;

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(addBtn).onClick = didPressAddBtn;
        UIEventListener.Get(delBtn).onClick = didPressDelBtn;
        UIEventListener.Get(teamBtn).onClick = didPressTeamBtn;
    }

    public override void refresh()
    {
        base.refresh();
        refreshStatus();
    }

    void refreshStatus()
    {
        // Offline players get a greyed avatar and no invite button, so only online friends can be
        // invited.
        if (info.online)
        {
            statusIcon.color = NGUIText.ParseColor32("47FF88FF", 0);
            avatarSp.color = Color.white;
            teamBtn.SetActive(true);
        }
        else
        {
            statusIcon.color = NGUIText.ParseColor32("FF1913FF", 0);
            avatarSp.color = NGUIText.ParseColor32("707070FF", 0);
            teamBtn.SetActive(false);
        }
    }

    void didPressAddBtn(GameObject btn)
    {
        // Already-listed friends are skipped without a request.
        if (UserData.current.isMyFriend(info.playerId))
            return;

        SocketManager.sharedManager().addFriend(info.playerId,
            delegate(Hashtable successInfo) 
            {
                UserData.current.friendList.Add(info.playerId);
            }, null);
    }

    void didPressDelBtn(GameObject btn)
    {
        SocketManager.sharedManager().deleteFriend(info.playerId,
            delegate(Hashtable successInfo) 
            {
                UserData.current.friendList.Remove(info.playerId);

                var panel = GetComponentInParent<FriendPanel>();
                if(panel != null)
                {
                    // The row is detached before reposition so the layout no longer counts it,
                    // even though Destroy takes effect later.
                    transform.parent = null;
                    panel.scrollView.reposition();

                    if(UserData.current.friendList.Count == 0)
                        panel.emptyHint.SetActive(true);
                }

                Destroy(gameObject);
        }, null);
    }

    void didPressTeamBtn(GameObject btn)
    {
        // Same rule as starting a match: solo players and leaders may invite, plain members may
        // not.
        if (UserData.current.isInTeam() && !UserData.current.isTeamLeader())
            return;

        SocketManager.sharedManager().invitePlayerIntoTeam(info.playerId, 
            delegate(Hashtable successInfo) { }, null);
    }

}
