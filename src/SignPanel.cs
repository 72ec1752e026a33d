/*
 * Runs a daily sign-in reward panel. On start it fetches the sign-in status and award list from
 * SocketManager, builds one item per award and shows either the sign button or the signed hint.
 * Pressing the button requests a daily sign, grants the award at index signedDays, increments the
 * count and rebuilds the list. The static current points at this instance from Awake until
 * OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SignPanel : MonoBehaviour {
	public static SignPanel current;

	public GameObject itemPrefab;
	public GameObject signBtn;
	public GameObject signedHint;
	public UIGrid container;

	public bool signedToday;
	public int signedDays;

	private List<PropInfo> signAwards;

	[SerializeField]
	PropInfo todayAward;


	protected void Awake()
	{
		current = this;
		UIEventListener.Get (signBtn).onClick = didPressSignBtn;
	}

	// Use this for initialization
	void Start () {
		SocketManager.sharedManager ().fetchSignInfo ((Hashtable successInfo) => {
			signedToday = successInfo.boolForKey("signedToday", false);
			signedDays = successInfo.intForKey("signedDays", 0);
			signAwards = successInfo.valueForKey("signAwards", (List<PropInfo>)null);

			if(signAwards != null){
				showList(signAwards);
			}
			 
			if(signedToday){
				signBtn.SetActive(false);
				signedHint.SetActive(true);
			}else{
				signBtn.SetActive(true);
				signedHint.SetActive(false);
			}
		}, (Hashtable failureInfo) => {
		});
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	protected void OnDestroy()
	{
		current = null;
	}

	private void showList(List<PropInfo> awards){
		NGUITools.DestroyChildren (container.transform);

		// The prefab is enabled only while cloning so the copies start active, then hidden again
		// afterward.
		itemPrefab.SetActive (true);

		for (int i = 0; i < awards.Count; ++i) {
			PropInfo propInfo = awards[i];

			GameObject obj = NGUITools.AddChild(container.gameObject, itemPrefab);

			SignItem item = obj.GetComponent<SignItem>();
			if(item != null){
				item.propInfo = propInfo;
				item.refresh();
			}

			// Index signedDays picks today's award; with 2 days signed, index 2 (the third award)
			// becomes todayAward.
			if(i == signedDays){
				todayAward = propInfo;
			}
		}

		itemPrefab.SetActive (false);

		container.Reposition ();
	}

	private void didPressSignBtn(GameObject btn)
	{
		// Blocks a second sign once the flag is set.
		if (signedToday == true) {
			return;
		}

		SocketManager.sharedManager ().dailySign ((Hashtable successInfo) => {
			if(todayAward != null){
				UserData.current.obtainProp(todayAward);
				MoneyNode.refresh();
			}

			signedToday = true;
			signedDays += 1;

			if(signAwards != null){
				showList(signAwards);
			}

			signBtn.SetActive(false);
			signedHint.SetActive(true);
		}, null);
	}
}
