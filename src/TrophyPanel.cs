/*
 * Leaderboard panel. On start it requests the rank list, turns the returned player ids into player
 * info through PlayerCache, and fills the scroll view with one item per player in the order
 * returned, ranked from 1. The local player's avatar, nickname and rank are filled in right away
 * from current data, without waiting for the request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrophyPanel : MonoBehaviour
{
    public MyScrollView scrollView;
    public GameObject itemPrefab;
    public UILabel myNameLabel;
    public UILabel myRankLabel;
    public UISprite myAvatarSp;

    protected void Awake()
    {
        // The template is hidden so it does not show up as an entry itself.
        itemPrefab.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        SocketManager.sharedManager().fetchRankList(delegate (Hashtable successInfo)
        {
            // Unity's overloaded null check is true once the panel has been destroyed, so a late
            // response is ignored.
            if (null == this)
            {
                return;
            }
            List<int> playerIds = successInfo.valueForKey("playerIds", default(List<int>));
            // If no playerIds come back, the list stays empty.
            if (null != playerIds)
            {
                PlayerCache.current.fetchPlayerInfoList(playerIds, delegate (List<PlayerInfo> playerList)
                {
                    if (null != playerList)
                    {
                        showList(playerList);
                    }
                });
            }
        }, null);
        myAvatarSp.spriteName = AvatarNode.current.myItem.avatarSp.spriteName;
        myNameLabel.text = UserData.current.nickname;
        myRankLabel.text = UserData.current.rank.ToString();
    }

    // Update is called once per frame
    void Update()
    {

    }

    protected void OnDestroy()
    {

    }

    void showList(List<PlayerInfo> playerList)
    {
        if (null == this)
        {
            return;
        }

        // The template is switched on only while cloning, so the clones are created active; it is
        // hidden again afterwards.
        itemPrefab.SetActive(true);
        for (int i = 0; i < playerList.Count; ++i)
        {
            var playerInfo = playerList[i];
            GameObject obj = NGUITools.AddChild(scrollView.container.gameObject, itemPrefab);
            LeaderBoardPlayerItem leaderBoardPlayerItem = obj.GetComponent<LeaderBoardPlayerItem>();
            if (null != leaderBoardPlayerItem)
            {
                leaderBoardPlayerItem.info = playerInfo;
                // Ranks follow list order: the first player gets rank 1.
                leaderBoardPlayerItem.rank = i + 1;
                leaderBoardPlayerItem.refresh();
            }
        }
        itemPrefab.SetActive(false);
        // Repositions once after all items are added, so the layout includes every entry.
        scrollView.reposition();
    }
}
