/*
 * Shows the ranking list. Start requests the ranked player ids and resolves them to player info
 * through the player cache. It then fills the scroll view with one item per player. The player's
 * own avatar, name and rank are shown straight away. The item prefab stays inactive as a template.
 */
using System.Collections.Generic;
using UnityEngine;

public class RankSceneController : MonoBehaviour 
{
	public MyScrollView		scrollView;
	public GameObject		itemPrefab;
	
	public GameObject		backBtn;
	
	public UILabel			myNameLabel;
	public UILabel			myRankLabel;
	public UISprite			myAvatarSp;

	protected void Awake()
	{
		UIEventListener.Get(backBtn).onClick = didPressBackBtn;
		
		itemPrefab.SetActive(false);
	}

	// Use this for initialization
	void Start () 
	{
		SocketManager.sharedManager().fetchRankList
		(
			(successInfo)=>{
				// Unity's overloaded null check: this is true when the scene was destroyed before
				// the reply arrived.
				if (null == this)
				{
					return;
				}
				
				var playerIds = successInfo.valueForKey<List<int>>("playerIds", null);
				if (null != playerIds)
				{
					PlayerCache.current.fetchPlayerInfoList(playerIds, (playerList)=>{
						if (null != playerList)
						{
							showList(playerList);
						}
					}, false);
				}
			}, 
			null);
				
		myAvatarSp.spriteName = AvatarNode.current.myItem.avatarSp.spriteName;
		myNameLabel.text = UserData.current.nickname;
		myRankLabel.text = UserData.current.rank.ToString();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	
	private void showList(List<PlayerInfo> playerList)
	{
		if (null == this)
		{
			return;
		}
		
		// The template is switched on so each copy starts active, then switched off again after
		// the loop.
		itemPrefab.SetActive(true);
		for (var i=0; i<playerList.Count; ++i)
		{
			var playerInfo = playerList[i];
			var playerObj = NGUITools.AddChild(scrollView.container.gameObject, itemPrefab);
			var playerItem = playerObj.GetComponent<RankScenePlayerItem>();
			if (null != playerItem)
			{
				playerItem.info 	= playerInfo;
				playerItem.rank 	= i + 1; //由于该列表已经按rank排序，所以无需为player额外记录rank数据
				playerItem.refresh();
			}
		}
		itemPrefab.SetActive(false);

		scrollView.reposition();
	}	
	
	//--------------
	// Event
	//--------------
	private void didPressBackBtn(GameObject btn)
	{
		Director.current.popScene("RankScene");
	}
}
