/*
 * Shop screen that switches between the diamond purchase panel and the treasure panel, with the
 * treasure panel shown first. Exactly one panel is active after Awake and after each tab press.
 */
using UnityEngine;

public class ShopSceneController : MonoBehaviour {
	public GameObject backBtn;
	public GameObject iapDiamondBtn;
	public GameObject treasureBtn;
	public ShopSceneDiamondPanel diamondPanel;
	public ShopSceneTreasurePanel treasurePanel;

	protected void Awake(){
		UIEventListener.Get (backBtn).onClick = didPressBackBtn;
		UIEventListener.Get (iapDiamondBtn).onClick = didPressIapDiamondBtn;
		UIEventListener.Get (treasureBtn).onClick = didPressTreasureBtn;

		// Start on the treasure tab; the diamond panel builds its list only when first activated,
		// since its Start runs then.
		diamondPanel.gameObject.SetActive(false);
		treasurePanel.gameObject.SetActive (true);
	}

	// Use this for initialization
	void Start () {
	}
			
	
	// Update is called once per frame
	void Update () {
	}

	protected void OnDestroy(){
	}

	void didPressBackBtn (GameObject btn)
	{
		// Pops by scene name, passing true as the second argument.
		Director.current.popScene ("ShopScene", true);
	}

	void didPressIapDiamondBtn (GameObject btn)
	{
		// The two tab handlers always set both panels, so the active one never overlaps the other.
		diamondPanel.gameObject.SetActive(true);
		treasurePanel.gameObject.SetActive (false);
	}

	void didPressTreasureBtn (GameObject btn)
	{
		diamondPanel.gameObject.SetActive(false);
		treasurePanel.gameObject.SetActive (true);
	}
}
