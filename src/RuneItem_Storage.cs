/*
 * Clicking a stored rune hands it to the storage panel's selectItem.
 */
using UnityEngine;

public class RuneItem_Storage : RuneItem {
    [Header ("Upgrade")]
    public RuneSceneStoragePanel panel;

    public void OnClick () {
        panel.selectItem (this);
    }
}
