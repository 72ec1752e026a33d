/*
 * Popup for a shortage of one money type: it enables the hint label for moneyType and can hide the
 * shop button. Either button closes it, and the shop button also opens ShopScene.
 */
using UnityEngine;

public class NotEnoughMoney : MonoBehaviour {

	public kMoneyType moneyType;
	
	public GameObject shopBtn;
	public GameObject okBtn;

	public bool showShopBtn = true;

	public UILabel coinHintLabel;
	public UILabel crystalHintLabel;
	public UILabel diamondHintLabel;

	// Use this for initialization
	protected void Awake () 
	{
		UIEventListener.Get (shopBtn).onClick = didPressShopBtn;
		UIEventListener.Get (okBtn).onClick = didPressOkBtn;
	}

	void Start () {
		switch (moneyType) {
		case kMoneyType.coin:
			coinHintLabel.enabled = true;
			break;
		case kMoneyType.crystal:
			crystalHintLabel.enabled = true;
			break;
		case kMoneyType.diamond:
			diamondHintLabel.enabled = true;
			break;
		// Any other money type enables no hint.
		default:
			break;
		}

		if (false == showShopBtn) {
			shopBtn.SetActive(false);

			// With the shop button hidden, the OK button moves to x 0 and sits alone in the
			// centre.
			Vector3 pos = okBtn.transform.localPosition;
			pos.x = 0;
			okBtn.transform.localPosition = pos;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void didPressShopBtn(GameObject btn)
	{
		Destroy (this.gameObject);
		Director.current.pushScene ("ShopScene");
	}

	void didPressOkBtn(GameObject btn)
	{
		Destroy (this.gameObject);
	}
}
