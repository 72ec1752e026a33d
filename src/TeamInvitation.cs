/*
 * Popup for an incoming team invitation. It registers itself as current, loads the inviter's info
 * into the item, plays a sound, and schedules an automatic reject after 10 seconds. Accepting goes
 * through the socket manager and, only on success, joins the avatar node to the team and closes
 * the popup. Rejecting or timing out just destroys it, and OnDestroy cancels the pending timeout.
 */
using System.Collections;
using UnityEngine;

public class TeamInvitation : MonoBehaviour
{
    public static TeamInvitation current;

    public PlayerItem inviterItem;
    public GameObject acceptBtn;
    public GameObject rejectBtn;

    public int inviterId;

    protected void Awake()
    {
        current = this;
        UIEventListener.Get(acceptBtn).onClick = didPressAcceptBtn;
        UIEventListener.Get(rejectBtn).onClick = didPressRejectBtn;
    }

    // Use this for initialization
    void Start()
    {
        PlayerCache.current.fetchPlayerInfo(inviterId, delegate (PlayerInfo playerInfo)
        {
            inviterItem.info = playerInfo;
            inviterItem.refresh();
        });
        AudioPlayer.current.playSound("TeamInvitation", 0.3f);
        // The timeout is looked up by method name, so renaming invitationTimeout would break it
        // without a compile error.
        Invoke("invitationTimeout", 10f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    protected void OnDestroy()
    {
        // Cancelling here stops the timeout from firing on a popup that has already closed.
        CancelInvoke();
        current = null;
    }

    void invitationTimeout()
    {
        // The timeout takes the same path as pressing reject.
        didPressRejectBtn(rejectBtn);
    }

    void didPressAcceptBtn(GameObject btn)
    {
        SocketManager.sharedManager().acceptTeamInvitation(inviterId, delegate (Hashtable successInfo)
        {
            AvatarNode.current.onJoinTeam();
            Destroy(gameObject);
        }, delegate (Hashtable failureInfo)
        {
            //什么也不做
        });
    }

    /// <summary>
    /// Rejecting sends nothing to the server; it only closes the popup.
    /// </summary>
    void didPressRejectBtn(GameObject btn)
    {
        Destroy(gameObject);
    }
}
