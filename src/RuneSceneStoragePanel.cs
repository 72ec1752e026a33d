/*
 * Runs the rune storage screen: it lists runeStorage sorted, keeps one selected row mirrored in a
 * detail view, and asks for confirmation before sending an upgrade or decompose request. On a
 * success callback it adjusts crystals locally, updates counts and rows, and flags the equipping
 * panel to rebuild its candidate list. Like that panel, it rebuilds its own list on enable only
 * while listDirty is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RuneSceneStoragePanel : MonoBehaviour {
	public RuneSceneController ctrl;

	public GameObject backBtn;
	public GameObject upgradeBtn;
	public GameObject decomposeBtn;
    public GameObject itemPrefab;
	public GameObject emptyHint;
	public MyScrollView scrollview;
	public RuneItem detailItem;

    /// <summary>
    /// Serializable so its fields can be set in the inspector; it groups the upgrade confirmation's
    /// before and after views, price label and button.
    /// </summary>
    [Serializable]
    public class UpgradeConfirm {
		public GameObject node;
		public RuneItem beforeItem;
		public RuneItem afterItem;
		public UILabel priceLabel;
		public GameObject confirmBtn;
	}
    public UpgradeConfirm upgradeConfirm;

    [Serializable]
    public class DecomposeConfirm {
		public GameObject node;
		public RuneItem item;
		public UILabel priceLabel;
		public GameObject confirmBtn;
	}
    public DecomposeConfirm decomposeConfirm;

	[Header("Runtime")]

	public RuneItem_Storage selectedItem;

	public bool listDirty;

	protected void Awake () {
		UIEventListener.Get (backBtn).onClick = didPressBackBtn;

		UIEventListener.Get (upgradeBtn).onClick = didPressUpgradeBtn;

		UIEventListener.Get (decomposeBtn).onClick = didPressDecomposeBtn;

		UIEventListener.Get (upgradeConfirm.confirmBtn).onClick = didPressUpgradeConfirmBtn;

		UIEventListener.Get (decomposeConfirm.confirmBtn).onClick = didPressDecomposeConfirmBtn;

		upgradeConfirm.node.SetActive (false);
		decomposeConfirm.node.SetActive (false);

		// Ensures the first enable builds the list.
		listDirty = true;
	}

	void Start () {
	}

	void Update () {
	}

	protected void OnEnable () {
		if (listDirty) {
			showList ();
			listDirty = false;
		}
	}

	public void showList () {
		NGUITools.DestroyChildren (scrollview.container.transform);

		// With no runes, it hides the prefab and the detail view, shows the empty hint and leaves
		// the list empty.
		if (UserData.current.runeStorage.Count == 0) {
			itemPrefab.SetActive (false);
			detailItem.gameObject.SetActive (false);
			emptyHint.SetActive (true);
			return;
		}

		detailItem.gameObject.SetActive (true);
		emptyHint.SetActive(false);

        UserData.current.sortRuneStorage();
		itemPrefab.SetActive (true);
		for (int i = 0; i < UserData.current.runeStorage.Count; i++) {
			PropInfo info = UserData.current.runeStorage[i];
            RuneItem_Storage item = createStorageItem(info);
			// The first row after sorting becomes the selection, so the detail view shows it right
			// away.
			if (0 == i && null != item) {
				selectItem (item);
			}
		}
		itemPrefab.SetActive (false);

		scrollview.reposition ();
		// Returns the scroller to its start after a rebuild.
		scrollview.scroller.ResetPosition ();
	}

	public void selectItem (RuneItem_Storage item) {
		if (null == item) {
			return;
		}
		item.GetComponent<UIToggle> ().value = true;

		selectedItem = item;

		detailItem.gameObject.SetActive (true);
		detailItem.propInfo = item.propInfo;
		detailItem.refresh ();
        // A rune at level 5 hides the upgrade button, so it cannot be upgraded from here.
        if (CSVManager<RuneManager>.sharedManager().getLv(item.propInfo.propId) == 5) {
			upgradeBtn.SetActive (false);
		} else {
			upgradeBtn.SetActive (true);
		}
	}

	void didPressUpgradeBtn (GameObject btn) {
		if (null == selectedItem || selectedItem.propInfo == null) {
			return;
		}

		{ // confirm
			upgradeConfirm.node.SetActive (true);

            upgradeConfirm.beforeItem.propInfo = selectedItem.propInfo;
			upgradeConfirm.beforeItem.refresh ();
			// The result is previewed as id propId + 1 with count 1; for example, rune 10 previews
			// as 11.
			upgradeConfirm.afterItem.propInfo = new PropInfo(selectedItem.propInfo.propId + 1, 1);
			upgradeConfirm.afterItem.refresh ();

			upgradeConfirm.priceLabel.text = CSVManager<RuneManager>.sharedManager().getUpgradePrice (selectedItem.propInfo.propId).ToString ();
		}
	}

	void didPressUpgradeConfirmBtn (GameObject btn) {
		// The price is checked locally first; if crystals are short, a shop prompt opens and
		// nothing is sent.
		int price = CSVManager<RuneManager>.sharedManager().getUpgradePrice (selectedItem.propInfo.propId);
		if (UserData.current.crystal < price) {
			NotEnoughMoney ui = CommonUI.createUI<NotEnoughMoney> (null, null);
			ui.moneyType = kMoneyType.crystal;
			ui.showShopBtn = true;
			return;
		}

        // Runs only on success: crystals drop by the price, one of the new rune is added and one
        // of the old is taken, which may clear the selection.
        SocketManager.sharedManager().upgradeRune(selectedItem.propInfo.propId, (successInfo) => {
			UserData.current.crystal -= price;
            int newRuneId = upgradeConfirm.afterItem.propInfo.propId;
            addRuneToStorage(newRuneId);
            takeRuneFromStorage(selectedItem);
			ctrl.equippingPanel.listDirty = true;
			upgradeConfirm.node.SetActive (false);
			MoneyNode.refresh ();
		}, null);
	}

	void didPressDecomposeBtn (GameObject btn) {
		if (null == selectedItem || selectedItem.propInfo == null) {
			return;
		}

		{ // confirm
			decomposeConfirm.node.SetActive (true);
			decomposeConfirm.item.propInfo = selectedItem.propInfo;
			decomposeConfirm.item.refresh ();

			decomposeConfirm.priceLabel.text = CSVManager<RuneManager>.sharedManager().getDecomposePrice(selectedItem.propInfo.propId).ToString();
		}
	}

	void didPressDecomposeConfirmBtn (GameObject btn) {
        // The income is read before takeRuneFromStorage, which may set selectedItem to null.
        SocketManager.sharedManager().decomposeRune(selectedItem.propInfo.propId, (successInfo) => {
            int incomeCrystal = CSVManager<RuneManager>.sharedManager().getDecomposePrice(selectedItem.propInfo.propId);
            UserData.current.crystal += incomeCrystal;
            takeRuneFromStorage(selectedItem);
			ctrl.equippingPanel.listDirty = true;
			decomposeConfirm.node.SetActive (false);
			MoneyNode.refresh ();
		}, null);
	}


	void didPressBackBtn (GameObject btn) {
		ctrl.showEquippingPanel ();
	}

    /// <summary>
    /// Bumps an existing row with the same id, or appends a count-1 entry to runeStorage and builds
    /// its row.
    /// </summary>
    void addRuneToStorage(int runeId) {
		for (int i = 0; i < scrollview.container.transform.childCount; i++) {
			Transform itemTrans = scrollview.container.transform.GetChild (i);
			RuneItem_Storage item = itemTrans.GetComponent<RuneItem_Storage> ();
            if (item.propInfo.propId == runeId) {
                item.propInfo.cnt += 1;
				item.refresh ();
				return;
			}
		}
        PropInfo info = new PropInfo(runeId, 1);
        UserData.current.runeStorage.Add(info);
        itemPrefab.SetActive(true);
        createStorageItem(info);
        itemPrefab.SetActive(false);
		scrollview.reposition ();
	}

    /// <summary>
    /// Null is ignored. At zero the entry leaves runeStorage, the row is destroyed at once, and the
    /// selection and detail view are cleared.
    /// </summary>
    void takeRuneFromStorage(RuneItem_Storage item) {
        if (null == item)
        {
			return;
		}
        item.propInfo.cnt -= 1;
        if (item.propInfo.cnt > 0)
        {
            item.refresh();
        }
        else
        {
            UserData.current.runeStorage.Remove(item.propInfo);
            UnityEngine.Object.DestroyImmediate(item.gameObject);
            scrollview.reposition();
            selectedItem = null;
            detailItem.gameObject.SetActive(false);
        }
	}

    /// <summary>
    /// Names the GameObject after the rune, and returns null when the clone lacks RuneItem_Storage.
    /// </summary>
    RuneItem_Storage createStorageItem(PropInfo info) {
		GameObject itemGo = NGUITools.AddChild (scrollview.container.gameObject, itemPrefab);
		RuneItem_Storage item = itemGo.GetComponent<RuneItem_Storage> ();
		if (item != null) {
            item.propInfo = info;
			itemGo.name = info.name;
			item.refresh ();
			return item;
		}
		return null;
	}

}
