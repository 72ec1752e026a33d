/*
 * Drives the rune equip screen: it fills fixed slots from the player's equipped runes, sums their
 * bonuses into stat labels, and lists the storage runes the player's level allows as candidates.
 * Equipping and taking off move a rune id between a slot's PropInfo, where propId 0 means empty,
 * and a storage count. Each move then redraws the summary and flags the storage panel to rebuild.
 * The candidate list is rebuilt on enable only while listDirty is set, a flag the storage panel
 * raises after changing storage.
 */
using System;
using UnityEngine;

public class RuneSceneEquippingPanel : MonoBehaviour {
	public RuneSceneController ctrl;

	public GameObject backBtn;
	public GameObject equipItemPrefab;
	/// <summary>
	/// The slot currently chosen for a change; the cancel button calls its unselect.
	/// </summary>
	public RuneItem_Equipping selectedItem;

	public Transform slotNode;

	[Header("Property")]

	public GameObject propertyNode;
	public MyScrollView propertyScrollView;
	public UILabel totalLvLabel;
	public UILabel hpLabel;
	public UILabel generalDefenceLabel;
	public UILabel meleeDefenceLabel;
	public UILabel rangeDefenceLabel;
	public UILabel generalApLabel;
	public UILabel meleeApLabel;
	public UILabel rangeApLabel;
	public UILabel dodgeLabel;
	public UILabel criticalLabel;
	public UILabel moveSpeedLabel;
	public UILabel healPotionLabel;
	public UILabel bombLabel;
	public UILabel shieldLabel;
	public UILabel radarLabel;
	public UILabel speedPotionLabel;
	public GameObject storageBtn;
	public GameObject propertyEmptyHint;

	[Header("Change")]

	public GameObject changeNode;
	public MyScrollView changeScrollView;
	public GameObject changeItemPrefab;
	public GameObject changeCancelBtn;
	public GameObject changeEmptyHint;

	/// <summary>
	/// When true, the next OnEnable rebuilds the candidate list; the storage panel sets it after an
	/// upgrade or decompose.
	/// </summary>
	public bool listDirty;

	protected void Awake () {
		UIEventListener.Get (backBtn).onClick = didPressBackBtn;

		UIEventListener.Get (storageBtn).onClick = didPressStorageBtn;

		UIEventListener.Get (changeCancelBtn).onClick = didPressChangeCancelBtn;

		propertyNode.SetActive (true);
		changeNode.SetActive (false);

		// Set here so the first OnEnable, which Unity runs after Awake, builds the list.
		listDirty = true;
	}

	void Start () {
		showSlots ();
		showSummary ();
	}

	void Update () {
	}

	protected void OnEnable () {
		if (listDirty) {
			showChangeList ();
			listDirty = false;
		}
	}

	/// <summary>
	/// Skips every slot when runeList has fewer entries than there are slot children, since slot i
	/// reads runeList[i]; for example, 4 slots with 3 entries would index past the end.
	/// </summary>
	void showSlots () {
		if (UserData.current.runeList.Count < slotNode.childCount) {
			equipItemPrefab.SetActive (false);
			return;
		}
		// The prefab is active only while cloning, so the copies start active.
		equipItemPrefab.SetActive (true);

		for (int i = 0; i < slotNode.childCount; i++) {
			Transform slot = slotNode.GetChild (i);
			GameObject itemGo = NGUITools.AddChild (slot.gameObject, equipItemPrefab);
			RuneItem_Equipping item = itemGo.GetComponent<RuneItem_Equipping> ();
			if (item != null) {
                item.propInfo = UserData.current.runeList[i];
				// slotIdx counts from 1, so slot child 0 gets 1.
				item.slotIdx = i + 1;
                item.refresh();
			}
		}
		equipItemPrefab.SetActive (false);
	}

	/// <summary>
	/// Every label is recomputed from runeList on each call, so this runs again after any equip or
	/// take-off.
	/// </summary>
	void showSummary () {
		refreshTotalLv ();

		refreshHp();
		refreshGeneralDefence ();
		refreshMeleeDefence ();
		refreshRangeDefence ();
		refreshGeneralAp ();
		refreshMeleeAp ();
		refreshRangeAp ();
		refreshDodge ();
		refreshCritical ();
		refreshMoveSpeed ();
		refreshHealPotionBonus ();
		refreshBombDamageBonus ();
		refreshShieldDurationBonus();
		refreshRadarDurationBonus();
		refreshSpeedPotionDurationBonus();

		// Repositions the grid after labels were shown or hidden.
		propertyScrollView.container.Reposition ();
	}

	public void showChangeList () {
		// Old rows are cleared first so a rebuild does not duplicate entries.
		NGUITools.DestroyChildren (changeScrollView.container.transform);

        UserData.current.sortRuneStorage();
		// cnt counts only the rows left visible, so runes locked by level do not hide the empty
		// hint.
		int cnt = 0;
		changeItemPrefab.SetActive (true);
		for (int i = 0; i < UserData.current.runeStorage.Count; i++) {
			PropInfo info = UserData.current.runeStorage[i];
			if (createChangeListItem (info)) {
				cnt++;
			}
		}
		changeItemPrefab.SetActive (false);
		changeScrollView.reposition ();
		changeEmptyHint.SetActive (0 == cnt);
	}

	/// <summary>
	/// Sums each equipped rune's level; a total of 0 shows the empty hint in place of the stats.
	/// </summary>
	void refreshTotalLv () {
		int v = 0;
        foreach (PropInfo info in UserData.current.runeList) {
			v += CSVManager<RuneManager>.sharedManager().getLv(info.propId);
		}
		totalLvLabel.text = v.ToString ();
		propertyEmptyHint.SetActive (0 == v);
	}

    void refreshHp() {
        int value = 0;
        foreach (PropInfo info in UserData.current.runeList) {
            value += CSVManager<RuneManager>.sharedManager().getHp(info.propId);
        }
        // Each stat label is shown only for a positive sum, so a zero or negative total hides it.
        if (value > 0)
        {
            hpLabel.gameObject.SetActive(true);
            hpLabel.text = string.Format("+{0}", value);
        }
        else
        {
            hpLabel.gameObject.SetActive(false);
        }
    }

	void refreshGeneralDefence () {
		float value = 0.0f;
        foreach (PropInfo info in UserData.current.runeList) {
			value += CSVManager<RuneManager>.sharedManager().getGeneralDefence (info.propId);
		}
		if (value > 0.0f) {
			generalDefenceLabel.gameObject.SetActive (true);
			// F1 keeps one decimal place; for example, sums of 2.5 and 3 show as +5.5%.
			generalDefenceLabel.text = string.Format ("+{0:F1}%", value);
		} else {
			generalDefenceLabel.gameObject.SetActive (false);
		}
	}

	void refreshMeleeDefence () {
		float value = 0.0f;
        foreach (PropInfo info in UserData.current.runeList) {
			value += CSVManager<RuneManager>.sharedManager().getMeleeDefence (info.propId);
		}
		if (value > 0.0f) {
			meleeDefenceLabel.gameObject.SetActive (true);
			meleeDefenceLabel.text = string.Format ("+{0:F1}%", value);
		} else {
			meleeDefenceLabel.gameObject.SetActive (false);
		}
	}

	void refreshRangeDefence () {
		float value = 0.0f;
        foreach (PropInfo info in UserData.current.runeList) {
			value += CSVManager<RuneManager>.sharedManager().getRangeDefence (info.propId);
		}
		if (value > 0.0f) {
			rangeDefenceLabel.gameObject.SetActive (true);
			rangeDefenceLabel.text = string.Format ("+{0:F1}%", value);
		} else {
			rangeDefenceLabel.gameObject.SetActive (false);
		}
	}

	void refreshGeneralAp () {
		float value = 0.0f;
        foreach (PropInfo info in UserData.current.runeList) {
			value += CSVManager<RuneManager>.sharedManager().getGeneralAp (info.propId);
		}
		if (value > 0.0f) {
			generalApLabel.gameObject.SetActive (true);
			// Attack bonuses print without a percent sign.
			generalApLabel.text = string.Format ("+{0:F1}", value);
		} else {
			generalApLabel.gameObject.SetActive (false);
		}
	}

	void refreshMeleeAp () {
		float value = 0.0f;
        foreach (PropInfo info in UserData.current.runeList) {
			value += CSVManager<RuneManager>.sharedManager().getMeleeAp (info.propId);
		}
		if (value > 0.0f) {
			meleeApLabel.gameObject.SetActive (true);
			meleeApLabel.text = string.Format ("+{0:F1}", value);
		} else {
			meleeApLabel.gameObject.SetActive (false);
		}
	}

	void refreshRangeAp () {
		float value = 0.0f;
        foreach (PropInfo info in UserData.current.runeList) {
			value += CSVManager<RuneManager>.sharedManager().getRangeAp (info.propId);
		}
		if (value > 0.0f) {
			rangeApLabel.gameObject.SetActive (true);
			rangeApLabel.text = string.Format ("+{0:F1}", value);
		} else {
			rangeApLabel.gameObject.SetActive (false);
		}
	}

	void refreshDodge () {
		float value = 0.0f;
        foreach (PropInfo info in UserData.current.runeList) {
			value += CSVManager<RuneManager>.sharedManager().getDodge (info.propId);
		}
		if (value > 0.0f) {
			dodgeLabel.gameObject.SetActive (true);
			dodgeLabel.text = string.Format ("+{0:F1}%", value);
		} else {
			dodgeLabel.gameObject.SetActive (false);
		}
	}

	void refreshCritical () {
		float value = 0.0f;
        foreach (PropInfo info in UserData.current.runeList) {
			value += CSVManager<RuneManager>.sharedManager().getCritical (info.propId);
		}
		if (value > 0.0f) {
			criticalLabel.gameObject.SetActive (true);
			criticalLabel.text = string.Format ("+{0:F1}%", value);
		} else {
			criticalLabel.gameObject.SetActive (false);
		}
	}

	void refreshMoveSpeed () {
		float value = 0.0f;
        foreach (PropInfo info in UserData.current.runeList) {
			value += CSVManager<RuneManager>.sharedManager().getMoveSpeed (info.propId);
		}
		if (value > 0.0f) {
			moveSpeedLabel.gameObject.SetActive (true);
			// The sum is shown as a percentage of 5: a total of 0.5 gives 0.5 * 100 / 5 = 10,
			// shown as +10.0%.
			moveSpeedLabel.text = string.Format ("+{0:F1}%", value * 100.0f / 5.0f);
		} else {
			moveSpeedLabel.gameObject.SetActive (false);
		}
	}

	void refreshHealPotionBonus () {
		int value = 0;
        foreach (PropInfo info in UserData.current.runeList) {
			value += CSVManager<RuneManager>.sharedManager().getHealPotionBonus (info.propId);
		}
		if (value > 0) {
			healPotionLabel.gameObject.SetActive (true);
			// Potion and bomb bonuses are whole numbers, shown without decimals.
			healPotionLabel.text = string.Format ("+{0}", value);
		} else {
			healPotionLabel.gameObject.SetActive (false);
		}
	}

	void refreshBombDamageBonus () {
		int value = 0;
        foreach (PropInfo info in UserData.current.runeList) {
			value += CSVManager<RuneManager>.sharedManager().getBombDamageBonus (info.propId);
		}
		if (value > 0) {
			bombLabel.gameObject.SetActive (true);
			bombLabel.text = string.Format ("+{0}", value);
		} else {
			bombLabel.gameObject.SetActive (false);
		}
	}

    void refreshShieldDurationBonus() {
        float value = 0.0f;
        foreach (PropInfo info in UserData.current.runeList) {
            value += CSVManager<RuneManager>.sharedManager().getShieldDurationBonus(info.propId);
		}
        if (value > 0.0f) {
            shieldLabel.gameObject.SetActive(true);
            // Duration bonuses are shown in seconds with one decimal, for example +1.5s.
            shieldLabel.text = string.Format("+{0:F1}s", value);
        } else {
            shieldLabel.gameObject.SetActive(false);
        }
    }

    void refreshRadarDurationBonus() {
        float value = 0.0f;
        foreach (PropInfo info in UserData.current.runeList) {
            value += CSVManager<RuneManager>.sharedManager().getRadarDurationBonus(info.propId);
		}
        if (value > 0.0f) {
            radarLabel.gameObject.SetActive(true);
            radarLabel.text = string.Format("+{0:F1}s", value);
        } else {
            radarLabel.gameObject.SetActive(false);
        }
    }

    void refreshSpeedPotionDurationBonus() {
        float value = 0.0f;
        foreach (PropInfo info in UserData.current.runeList) {
            value += CSVManager<RuneManager>.sharedManager().getSpeedPotionDurationBonus(info.propId);
		}
        if (value > 0.0f) {
            speedPotionLabel.gameObject.SetActive(true);
            speedPotionLabel.text = string.Format("+{0:F1}s", value);
        } else {
            speedPotionLabel.gameObject.SetActive(false);
        }
    }

	void didPressBackBtn (GameObject btn) {
		Director.current.popScene ("RuneScene", true);
	}

	void didPressStorageBtn (GameObject btn) {
		ctrl.showStoragePanel ();
	}

	/// <summary>
	/// Returns to the stats view after dropping the slot selection, if there is one.
	/// </summary>
	void didPressChangeCancelBtn (GameObject btn) {
		if (null != selectedItem) {
			selectedItem.unselect ();
		}
		propertyNode.SetActive (true);
		changeNode.SetActive (false);
	}

	/// <summary>
	/// Does nothing for an empty slot. Otherwise it clears the slot, puts one of that rune back
	/// into the candidate list and storage, flags the storage panel to rebuild, then redraws the
	/// slot and the stats.
	/// </summary>
	public void takeOffRune (RuneItem_Equipping item) {
        if (item.propInfo.propId == 0)
        {
            return;
        }
        int runeId = item.propInfo.propId;
        // The id is saved before the slot is zeroed, so the right rune goes back to the list.
        item.propInfo.propId = 0;
		addRuneToChangeList (runeId);
		// The storage panel reads runeStorage on its next enable, so it is flagged to rebuild.
		ctrl.storagePanel.listDirty = true;
		item.refresh ();
		showSummary ();
	}

	/// <summary>
	/// Only an empty slot can take a rune. The candidate's count drops by one, which may remove it,
	/// and then the slot refresh, its effect, the stats redraw and a sound follow.
	/// </summary>
	public void equipRune (RuneItem_Equipping equipItem, RuneItem_Change changeItem) {
        if (equipItem.propInfo.propId != 0)
        {
			return;
		}
        equipItem.propInfo.propId = changeItem.propInfo.propId;
		takeRuneFromChangeList (changeItem);
		ctrl.storagePanel.listDirty = true;
		equipItem.refresh ();
		equipItem.showEquipEffect ();
		showSummary ();
		AudioPlayer.current.playSound ("InstallModule", 0.3f);
	}

    /// <summary>
    /// Scans every row, including rows hidden by level, for the same rune id and bumps its count.
    /// With no match, it appends a new count-1 entry to runeStorage and builds a row for it.
    /// </summary>
    void addRuneToChangeList(int runeId) {
        Transform container = changeScrollView.container.transform;
		for (int i = 0; i < container.childCount; i++) {
			Transform itemTrans = container.GetChild (i);
			RuneItem_Change item = itemTrans.GetComponent<RuneItem_Change> ();
            if (item.propInfo.propId == runeId) {
                item.propInfo.cnt += 1;
				item.refresh ();
				return;
			}
		}
        PropInfo info = new PropInfo(runeId, 1);
        UserData.current.runeStorage.Add(info);
        changeItemPrefab.SetActive(true);
        // The empty hint is cleared only when the new row is visible at the player's level.
        if (createChangeListItem(info))
            changeEmptyHint.SetActive(false);
        changeItemPrefab.SetActive(false);
		changeScrollView.reposition ();
	}

    /// <summary>
    /// Null is ignored. At zero the entry leaves runeStorage and the row is destroyed at once, so
    /// the count of active rows taken right after no longer includes it. Inactive rows hidden by
    /// level are not counted, which matches showChangeList.
    /// </summary>
    void takeRuneFromChangeList(RuneItem_Change item) {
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
            changeScrollView.reposition();
            changeEmptyHint.SetActive(changeScrollView.container.GetComponentsInChildren<RuneItem_Change>().Length == 0);
        }
	}

    /// <summary>
    /// Always adds a row, but returns true only when the component exists and the player's level
    /// meets the rune's demand level; rows above that level stay in the hierarchy, hidden.
    /// </summary>
    bool createChangeListItem(PropInfo info) {
		GameObject itemGo = NGUITools.AddChild (changeScrollView.container.gameObject, changeItemPrefab);
		RuneItem item = itemGo.GetComponent<RuneItem> ();
		if (null == item) {
			return false;
		}

        item.propInfo = info;
		item.refresh ();

		int needLv = CSVManager<RuneManager>.sharedManager().getDemandLv (info.propId);
		if (UserData.current.lv < needLv) {
			item.gameObject.SetActive (false);
			return false;
		}
		return true;
	}

}
