/*
 * Shows the user's coin, crystal and diamond counts from UserData.current on whichever labels are
 * assigned. Values are set directly when the node is enabled. They animate when a didChangeMyInfo
 * notification arrives or when the static refresh walks every UIRoot. The observer added in Awake
 * is removed in OnDestroy, and the optional shop button opens ShopScene.
 */
using UnityEngine;


public class MoneyNode : MonoBehaviour {


	public UILabel coinLabel;
	public UILabel crystalLabel;
	public UILabel diamondLabel;

	public GameObject coinNode;
	public GameObject crystalNode;
	public GameObject diamondNode;

	public GameObject shopBtn;

	public MoneyNode()
	{
	}

	protected void Awake()
	{
		if (null != this.shopBtn)
		{
			UIEventListener.Get(shopBtn).onClick = didPressShopBtn;
		}
		NotificationCenter.DefaultCenter ().addObserver (this, "didChangeMyInfo", didChangeMyInfo);
	}

	void Start () {
	
	}

	protected void OnEnable()
	{
		refreshDisplay (false);
	}

	void OnDestroy()
	{
		NotificationCenter.DefaultCenter ().removeObserver (this, "didChangeMyInfo");
	}

	void Update () {
	
	}

	public static void refresh()
	{
		// Reaches every MoneyNode under any UI root, so callers need no references to them.
		foreach(UIRoot root in UIRoot.list)
		{
			MoneyNode[] compArr = root.GetComponentsInChildren<MoneyNode>();
			if (null != compArr)
			{
				foreach(MoneyNode node in compArr)
				{
					node.refreshDisplay(true);
				}
			}
		}
	}


	void refreshDisplay(bool animated)
	{
		// With no user data yet, the labels keep whatever they already show.
		if (null == UserData.current)
			return;
		
		int coin = UserData.current.coin;
		int crystal = UserData.current.crystal;
		int diamond = UserData.current.diamond;

		if (animated)
		{
			if (null != coinLabel) 
				coinLabel.changeNumberTo (coin, 1, 0);
			if (null != crystalLabel) 
				crystalLabel.changeNumberTo (crystal, 1, 0);
			if (null != diamondLabel) 
				diamondLabel.changeNumberTo (diamond, 1, 0);
		}else
		{
			if (null != coinLabel) 
				coinLabel.text = coin.ToString();
			if (null != crystalLabel) 
				crystalLabel.text = crystal.ToString();
			if (null != diamondLabel) 
				diamondLabel.text = diamond.ToString();
		}
	}



	void didChangeMyInfo(Notification noti)
	{
		refreshDisplay (true);
	}

	void didPressShopBtn(GameObject go)
	{
		// Touch is disabled for half a second around the scene push.
		DisableTouch.begin (0.5f);
		Director.current.pushScene ("ShopScene");
	}

}
