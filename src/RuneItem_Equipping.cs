/*
 * Represents one equipped slot, identified by slotIdx. The panel's selectedItem holds at most one
 * slot. Selecting a slot unselects the previous one, highlights this slot and shows its take-off
 * button if it holds a rune, which asks the server to empty the slot.
 */
using UnityEngine;

public class RuneItem_Equipping : RuneItem {

    [Header ("Equipping")]
    public RuneSceneEquippingPanel panel;

    public int slotIdx;

    public UISprite highlight;

    public GameObject takeOffBtn;

    protected override void Awake () {
        base.Awake ();
        // highlight and takeOffBtn must be assigned, or Awake fails on these lines.
        UIEventListener.Get (takeOffBtn).onClick = new UIEventListener.VoidDelegate (didPressTakeOffBtn);
        highlight.enabled = false;
        takeOffBtn.SetActive (false);
    }

    public void select () {
        if (panel.selectedItem != null && panel.selectedItem != this) {
            panel.selectedItem.unselect ();
        }
        panel.selectedItem = this;
        highlight.enabled = true;
        if (propInfo != null && propInfo.propId != 0) {
            takeOffBtn.SetActive (true);
        }
    }

    public void unselect () {
        if (panel.selectedItem == this) {
            panel.selectedItem = null;
        }
        highlight.enabled = false;
        takeOffBtn.SetActive (false);
    }

    private void OnClick () {
        select ();
        panel.propertyNode.SetActive (false);
        panel.changeNode.SetActive (true);
    }

    private void didPressTakeOffBtn (GameObject btn) {
        if (propInfo.propId != 0) {
            // A rune id of 0 asks the server to empty slotIdx, and the panel changes only once the
            // reply arrives.
            SocketManager.sharedManager ().equipRune (slotIdx, 0, (ht) => {
                panel.takeOffRune (this);

                takeOffBtn.SetActive (false);
            }, null);
        }
    }

    public void showEquipEffect () {
        GameObject effectRes = CommonUI.loadPrefabFromAssetBundle ("Effects", "UI_ModuleInstallEffect");
        if (null == effectRes) {
            return;
        }

        GameObject effect = UnityEngine.Object.Instantiate (effectRes);
        CommonUI.addChild (frameSp.gameObject, effect);
        // The effect destroys itself after one second. If the asset bundle lacks the prefab, no
        // effect is shown.
        UnityEngine.Object.Destroy (effect, 1f);
    }
}
