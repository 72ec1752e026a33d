/*
 * A team list row that adds a leader crown and, on teammate rows only, a kick button that is
 * visible when the local player leads the team. Pressing kick sends a kick request for this row's
 * player; the list itself is redrawn by AvatarNode when the team changes.
 */
using UnityEngine;
using System.Collections;

public class AvatarNodePlayerItem : PlayerItem {

    [Header("Avatar Node Player Item")]
    public UISprite leaderIcon;
    public GameObject kickBtn;

    public bool isLeader;

    protected override void Awake()
    {
        base.Awake();
        if (kickBtn != null)
            UIEventListener.Get(kickBtn).onClick = didPressKickBtn;
    }

    public override void refresh()
    {
        base.refresh();

        if (leaderIcon != null)
            leaderIcon.enabled = isLeader;

        // The local player's own row never touches the kick button.
        if (AvatarNode.current.myItem != this)
        {
            if (UserData.current.isTeamLeader())
                kickBtn.SetActive(true);
            else
                kickBtn.SetActive(false);
        }
    }

    void didPressKickBtn(GameObject btn)
    {
        //if client has no team, or I am not team leader, any operation is forbidden.
        if (!UserData.current.isTeamLeader())
            return;

        SocketManager.sharedManager().kickTeammate(info.playerId,
            delegate(Hashtable successInfo){}, null);
    }
}
