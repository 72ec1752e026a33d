/*
 * Builds the scrollable list of diamond packs from the IapDiamond table when the panel first
 * starts, one cloned item per row.
 */
using UnityEngine;

public class ShopSceneDiamondPanel : MonoBehaviour {
	public MyScrollView scrollview;
	public GameObject itemPrefab;
	// Use this for initialization
	void Start () {
		showList ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void showList(){
		// The template is enabled while cloning so the clones come out active, then disabled so
		// the template itself stays hidden.
		itemPrefab.SetActive (true);

		IapDiamondManager mgr = CSVManager<IapDiamondManager>.sharedManager ();
		for(int i=0;i<mgr.getDataNum();i++){
			// Row order in the table sets the on-screen order.
			int id = mgr.getId (i);

			GameObject go = NGUITools.AddChild (scrollview.container.gameObject, itemPrefab);
			ShopSceneDiamondItem item = go.GetComponent<ShopSceneDiamondItem> ();
			if(item != null){
				// Set before the clone's Start runs, so the item reads the right id when it fills
				// in its labels.
				item.diamondId = id;
				// Names the clone after the localized pack name.
				go.name = mgr.getName (id);
			}
		}

		itemPrefab.SetActive (false);

		// Lays out the new children once all have been added.
		scrollview.reposition ();
	}
}
