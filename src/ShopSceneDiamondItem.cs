/*
 * One purchasable diamond pack in the shop list. The panel sets diamondId right after cloning, and
 * Start, which runs later, uses it to pick sprites, the localized name and the reward amount. The
 * buy button hands the id to one of two payment paths.
 */
using UnityEngine;

public class ShopSceneDiamondItem : MonoBehaviour {
	public UISprite diamondSp;
	public UISprite discountSp;
	public UILabel nameLabel;
	public UILabel rewardLabel;
	public UILabel priceLabel;
	public GameObject buyBtn;

	/// <summary>
	/// Assigned by ShopSceneDiamondPanel before Start runs; left at 0 if the item is placed by
	/// hand.
	/// </summary>
	public int diamondId;

	protected void Awake(){
		UIEventListener.Get (buyBtn).onClick = didPressBuyBtn;
	}

	// Use this for initialization
	void Start () {
		IapDiamondManager mgr = CSVManager<IapDiamondManager>.sharedManager ();
		// Sprite names are built from the id, e.g. id 3 gives "Diamond_3" and "Discount_3".
		diamondSp.spriteName = string.Format ("Diamond_{0}", diamondId);
		discountSp.spriteName = string.Format ("Discount_{0}", diamondId);
		nameLabel.text = mgr.getName (diamondId);
		// Comes from the fixed switch in IapDiamondManager, e.g. id 2 shows 6300.
		rewardLabel.text = mgr.getDiamondReward (diamondId).ToString ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	protected void OnDestroy(){
	}

	void didPressBuyBtn (GameObject btn)
	{
		// Depending on PublishController's check, payment goes through a pay adaptor with the raw
		// diamondId, or through IapController with a product id derived from the id's text.
		if (PublishController.isMelvoNex ()) {
			AssemblyCSharp.MelvoNexPayAdaptor.sharedAdaptor ().startPayDiamond (diamondId);
		} else {
			IapController.current.buyProduct (IapController.getProductId (diamondId.ToString ()));
		}
	}
}
