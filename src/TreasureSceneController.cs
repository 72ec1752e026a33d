/*
 * Runs the treasure-box reward scene from the config held by Director. Start opens the box that
 * matches the config's treasureId under TreasurePoint. After five seconds it shows the reward
 * panel, with one card per rune and the coin amount. The OK button pops the treasure scene and
 * makes MenuEnvironment the active scene again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Spine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class TreasureSceneController : MonoBehaviour
{
	public TreasureSceneConfig config;
	public GameObject rewardPanel;
	public GameObject itemPrefab;
	public UIGrid container;
	public GameObject coinNode;
	public UILabel coinLabel;
	public GameObject okBtn;

	// Use this for initialization
	protected void Awake ()
	{
		// The config is read in Awake so it is ready before Start uses it.
		config = Director.current.treasureSceneConfig;
		UIEventListener.Get (okBtn).onClick = didPressOkBtn;
	}

	IEnumerator Start () {
		showTreasureEffect ();
		yield return new WaitForSeconds (5);
		rewardPanel.SetActive (true);
		showRuneReward ();
		showCoinReward ();
	}

	void Update () {
	
	}

	private void showTreasureEffect () {
		string boxName = string.Format ("TreasureBox_{0}", config.treasureId);
		GameObject pointObj = GameObject.Find ("TreasurePoint");
		Transform trans = pointObj.transform.Find (boxName);
		if (trans != null) {
			trans.gameObject.SetActive (true);
			AudioPlayer.current.playSound ("TreasureBoxOpen", 0.3f);
		}
	}

	private void showRuneReward () {
		// The template is active only while cloning, so each copy starts active; it is hidden
		// again afterwards so it does not appear as an extra grid entry.
		itemPrefab.SetActive (true);
		for (int i = 0; i < config.runes.Count; i++) {
			PropInfo propInfo = new PropInfo (config.runes [i], 1);
			GameObject obj = NGUITools.AddChild (container.gameObject, itemPrefab);
			RuneItem_TreasureReward item = obj.GetComponent<RuneItem_TreasureReward> ();
			if (item != null) {
				item.propInfo = propInfo;
				item.refresh ();
			}
			
		}
		itemPrefab.SetActive (false);
		// Reposition lays out the new cards; each card's own Start then uses its sibling index to
		// stagger its appearance.
		container.Reposition ();
	}

	private void showCoinReward () {
		// A coin value of zero or less hides the coin row.
		if (config.coin > 0) {
			coinNode.SetActive (true);
			coinLabel.text = config.coin.ToString ();
		} else {
			coinNode.SetActive (false);
		}
	}

	private void didPressOkBtn (GameObject btn) {
		Director.current.popSceneWithEnvironment ("TreasureScene", "TreasureEnvironment");
		SceneManager.SetActiveScene(SceneManager.GetSceneByName("MenuEnvironment"));
	}
}
