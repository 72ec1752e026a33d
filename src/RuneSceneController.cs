/*
 * Switches the rune scene between its equipping and storage panels, keeping exactly one of them
 * active. Awake opens the scene on the equipping panel.
 */
using UnityEngine;

public class RuneSceneController : MonoBehaviour {

    public RuneSceneEquippingPanel equippingPanel;

    public RuneSceneStoragePanel storagePanel;

    protected void Awake () {
        showEquippingPanel ();
    }

    private void Start () {
    }

    private void Update () {
    }

    public void showEquippingPanel () {
        equippingPanel.gameObject.SetActive (true);
        storagePanel.gameObject.SetActive (false);
    }

    public void showStoragePanel () {
        equippingPanel.gameObject.SetActive (false);
        storagePanel.gameObject.SetActive (true);
    }
}
