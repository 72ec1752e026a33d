/*
 * Clicking this rune swaps it into the selected equipped slot, provided that slot holds a
 * different rune and the player's level meets the rune's requirement.
 */
using UnityEngine;

public class RuneItem_Change : RuneItem {
    [Header("Change")]
    public RuneSceneEquippingPanel panel;

    private void OnClick () {
        RuneItem_Equipping equipItem = panel.ctrl.equippingPanel.selectedItem;
        if (equipItem != null && equipItem.propInfo.propId != propInfo.propId) {
            int demandLv = CSVManager<RuneManager>.sharedManager ().getDemandLv (propInfo.propId);
            if (UserData.current.lv >= demandLv) {
                // The panel is updated only in the server's reply callback; no failure callback is
                // passed.
                SocketManager.sharedManager ().equipRune (equipItem.slotIdx, propInfo.propId, (ht) => {
                    panel.takeOffRune (equipItem);
                    panel.equipRune (equipItem, this);
                    equipItem.select ();
                }, null);
            }
        }
    }
}
