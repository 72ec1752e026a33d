/*
 * One treasure entry in the shop list, keyed by treasureId from the Treasure table. Start shows
 * its name, price, sprite and currency icon. Pressing buy checks the local balance, asks the
 * server to buy, and on success charges the price, credits any coin award, merges awarded runes
 * into the rune storage, records the rewards in the director's treasure scene config and opens the
 * treasure scene. With too little money it opens a not-enough-money panel instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopSceneTreasureItem : MonoBehaviour {
	public UISprite coinIcon;
	public UISprite diamondIcon;
	public UISprite treasureSp;
	public UILabel nameLabel;
	public UILabel priceLabel;
	public GameObject buyBtn;

	/// <summary>
	/// Assigned by ShopSceneTreasurePanel before Start runs.
	/// </summary>
	public int treasureId;

	protected void Awake(){
		UIEventListener.Get (buyBtn).onClick = didPressBuyBtn;
	}

	// Use this for initialization
	void Start () {
		TreasureManager mgr = CSVManager<TreasureManager>.sharedManager ();
		nameLabel.text = mgr.getName (treasureId);
		priceLabel.text = mgr.getPrice(treasureId).ToString();
		treasureSp.spriteName = string.Format ("Treasure_{0}", treasureId);

		kMoneyType moneyType = mgr.getMoneyType (treasureId);
		// Diamond shows the diamond icon; coin and any other value fall to the coin icon.
		switch (moneyType) {
		case kMoneyType.diamond:
			coinIcon.enabled = false;
			diamondIcon.enabled = true;
			break;
		case kMoneyType.coin:
		default:
			coinIcon.enabled = true;
			diamondIcon.enabled = false;
			break;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	protected void OnDestroy(){
	}

	void didPressBuyBtn (GameObject btn)
	{
		TreasureManager mgr = CSVManager<TreasureManager>.sharedManager ();
		// Currency and price are read once here and captured by the callback, so the charge uses
		// the values from the moment of the press.
		kMoneyType moneyType = mgr.getMoneyType (treasureId);
		int price = mgr.getPrice (treasureId);

		if(UserData.current.hasEnoughMoney(moneyType, price)) {
			SocketManager.sharedManager().buyTreasure(treasureId, delegate(Hashtable successInfo){
				// Money is deducted locally only after the server reports success.
				UserData.current.costMoney(moneyType, price);

				int coinAward = successInfo.intForKey("coinAward", 0);
				UserData.current.coin += coinAward;
				MoneyNode.refresh();

				TreasureSceneConfig cfg = Director.current.treasureSceneConfig;
				// Cleared first so runes and coins from an earlier purchase are not carried into
				// this one.
				cfg.clear();
				cfg.treasureId = treasureId;
				cfg.coin = coinAward;
				List<PropInfo> rewardList = successInfo.valueForKey<List<PropInfo>>("runeList", null);
				if(rewardList != null){
					for(int i=0;i<rewardList.Count;i++){
						PropInfo rune = rewardList[i];
						cfg.runes.Add(rune.propId);

						// Merges by propId: with 2 of rune 7 in storage and 3 awarded, the entry
						// becomes 5; an id not yet stored gets a new entry.
						PropInfo localInfo = UserData.current.runeStorage.Find(p => p.propId == rune.propId);
						if(localInfo != null){
							localInfo.cnt += rune.cnt;
						}
						else{
							localInfo = new PropInfo(rune.propId, rune.cnt);
							UserData.current.runeStorage.Add(localInfo);
						}
					}
				}


				// Opened after the config is filled, so the treasure scene can read the rewards.
				Director.current.pushSceneWithEnvironment("TreasureScene", "TreasureEnvironment");
			}, null);
		}
		else {
			// Shown with its shop button hidden.
			NotEnoughMoney panel = CommonUI.createUI<NotEnoughMoney>(null, null);
			panel.moneyType = moneyType;
			panel.showShopBtn = false;
		}
	}
}
