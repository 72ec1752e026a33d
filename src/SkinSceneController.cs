using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Skin screen: the spin panel picks a skin and this shows its details; the chosen skin can be
/// unlocked with money and put in use.
/// </summary>
public class SkinSceneController : MonoBehaviour
{
	public SkinSceneSpinPanel spinPanel;
	public GameObject itemPrefab;
	public GameObject backBtn;
	public GameObject selectBtn;
	public GameObject unlockBtn;

	public UILabel nameLabel;
	public UILabel descriptionLabel;
	public UILabel storyLabel;
	public UILabel ageLabel;
	public UILabel approachLabel;
	public UILabel hpLabel;
	public UILabel skillLabel;
	public UILabel priceLabel;

	protected void Awake () {
		UIEventListener.Get (backBtn).onClick = didPressBackBtn;
		UIEventListener.Get (selectBtn).onClick = didPressSelectBtn;
		UIEventListener.Get (unlockBtn).onClick = didPressUnlockBtn;
	}

	/// <summary>
	/// One item per skin around the spin panel's node, skin i at i steps back, so turning the node
	/// i steps brings it to the front; the node starts on the skin in use.
	/// </summary>
	void Start () {
		List<SkinInfo> skins = UserData.current.skinList;
		itemPrefab.SetActive (true);
		for (int i = 0; i < skins.Count; i++) {
			GameObject go = NGUITools.AddChild (spinPanel.skinNode.gameObject, itemPrefab);
			go.transform.localPosition = Quaternion.Euler (0, -360f * i / skins.Count, 0) * Vector3.back;
			go.GetComponent<SkinItem> ().info = skins[i];
			if (skins[i].skinId == UserData.current.skinInUse) {
				spinPanel.skinNode.localRotation = Quaternion.Euler (0, 360f * i / skins.Count, 0);
				spinPanel.selectedSkin = skins[i];
			}
		}
		itemPrefab.SetActive (false);
		refreshSkinDetail (spinPanel.selectedSkin);
	}

	/// <summary>
	/// Fills the detail labels from the skin table. The price is shown only while the skin is
	/// locked.
	/// </summary>
	public void refreshSkinDetail (SkinInfo info) {
		if (info == null) return;

		nameLabel.text = info.skinName;
		descriptionLabel.text = info.description;
		storyLabel.text = info.story;
		ageLabel.text = info.age;
		approachLabel.text = info.approach;
		hpLabel.text = info.hpMax.ToString ();
		skillLabel.text = CSVManager<SkillManager>.sharedManager ().getName (info.skill);
		priceLabel.text = info.unlock ? string.Empty : info.unlockPrice.ToString ();
	}

	void didPressBackBtn (GameObject btn) {
		Director.current.popSceneWithEnvironment ("SkinScene", "SkinEnvironment");
		SceneManager.SetActiveScene (SceneManager.GetSceneByName ("MenuEnvironment"));
	}

	/// <summary>
	/// An unlocked skin goes in use once the server agrees, and the menu shows it.
	/// </summary>
	void didPressSelectBtn (GameObject btn) {
		SkinInfo info = spinPanel.selectedSkin;
		if (info == null || !info.unlock) return;
		SocketManager.sharedManager ().selectSkin (info.skinId, (ht) => {
			UserData.current.skinInUse = info.skinId;
			MenuSceneController.current.reloadCharacterModel ();
		}, null);
	}

	/// <summary>
	/// The balance is checked first; the price is taken locally only in the server's success
	/// callback, as the treasure chests do.
	/// </summary>
	void didPressUnlockBtn (GameObject btn) {
		SkinInfo info = spinPanel.selectedSkin;
		if (info == null || info.unlock || !info.canBuy) return;
		if (!UserData.current.hasEnoughMoney (info.unlockMoneyType, info.unlockPrice)) {
			NotEnoughMoney panel = CommonUI.createUI<NotEnoughMoney> (null, null);
			panel.moneyType = info.unlockMoneyType;
			return;
		}
		SkinItem item = spinPanel.skinNode.GetChild (UserData.current.skinList.IndexOf (info)).GetComponent<SkinItem> ();
		SocketManager.sharedManager ().unlockSkin (info.skinId, (ht) => {
			if (info.unlockMoneyType == kMoneyType.coin) {
				item.unlockByCoin ();
			} else {
				UserData.current.costMoney (info.unlockMoneyType, info.unlockPrice);
				item.unlockByIap ();
				MoneyNode.refresh ();
			}
			refreshSkinDetail (info);
		}, null);
	}
}
