/*
 * Builds the scrollable list of treasures from the Treasure table when the panel first starts, one
 * cloned item per row.
 */
using UnityEngine;

public class ShopSceneTreasurePanel : MonoBehaviour {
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
		// Enabled while cloning so clones start active, then disabled so the template is not shown
		// in the list.
		itemPrefab.SetActive (true);

		TreasureManager mgr = CSVManager<TreasureManager>.sharedManager ();
		for(int i=0;i<mgr.getDataNum();i++){
			// The list follows the table's row order.
			int id = mgr.getId (i);

			GameObject go = NGUITools.AddChild (scrollview.container.gameObject, itemPrefab);
			ShopSceneTreasureItem item = go.GetComponent<ShopSceneTreasureItem> ();
			if(item != null){
				// Assigned before the clone's Start, so the item loads the right treasure's data.
				item.treasureId = id;
				go.name = mgr.getName (id);
			}
		}

		itemPrefab.SetActive (false);

		// Repositions once after all items have been added.
		scrollview.reposition ();

	}
}
