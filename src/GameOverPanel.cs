/*
 * Result screen created by Character's loseGame and winGame, which assign the rank, award,
 * experience and killer fields after creation. Start reads those fields, fills the labels, starts
 * the experience bar animation, fetches the killer's profile and plays a victory or fail sound.
 * The OK button disconnects the room channel and loads MenuScene.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameOverPanel : MonoBehaviour {
	[Header("UI Stuff")]
	public UILabel rankLabel;
	
	[Serializable]
	public class ScoreItem {
		public UILabel scoreLabel;
		public UILabel coinLabel;
	}
	public ScoreItem killItem;
	public ScoreItem timeItem;
	public ScoreItem heavyItem;
	
	public UILabel totalCoinLabel;
	public UILabel trophyLabel;
	public UILabel curLvLabel;
	public UILabel nextLvLabel;
	public UILabel expLabel;
	public UIProgressBar expBar;
	public GameObject okBtn;
	public GameOverPanelPlayerItem killedByPlayerItem;

	public int rank;
	public int gainExp;
	public int rankAward;
	public int killAward;
	public int timeAward;
	public int heavyAward;
	public int deltaTrophy;
	public int lvOld;
	public int expOld;
	public int expNew;
	public int lvNew;
	public int killedById;
	
	private MainSceneController ctrl;

	protected void Awake(){
		UIEventListener.Get(okBtn).onClick = didPressOkBtn;
		
		ctrl = MainSceneController.current;
	}
	
	// Use this for initialization
	void Start () {
		int gameTime = ctrl.gameTime;
		int killCnt = Character.current.killCnt;
		int heavy = Character.current.getHeavy();
		// The total is the sum of the four awards; 10, 5, 3 and 2 give +20.
		int coin = rankAward + killAward + timeAward + heavyAward;
		
		rankLabel.text = rank.ToString();
		
		killItem.scoreLabel.text = killCnt.ToString();
		killItem.coinLabel.text = string.Format("+{0}", killAward);
		
		timeItem.scoreLabel.text = string.Format("{0}s", gameTime);
		timeItem.coinLabel.text = string.Format("+{0}", timeAward);
		
		heavyItem.scoreLabel.text = heavy.ToString();
		heavyItem.coinLabel.text = string.Format("+{0}", heavyAward);
		
		totalCoinLabel.text = string.Format("+{0}", coin);

		// The sign is written by hand, so -3 shows as "-3" and 0 as "+0".
		if(deltaTrophy >= 0){
			trophyLabel.text = string.Format("+{0}", deltaTrophy);
		} else {
			trophyLabel.text = string.Format("-{0}", -deltaTrophy);
		}
		
		StartCoroutine(expTask());
		
		// The profile arrives in a later callback, so the item is checked again there.
		if(killedById > 0){
			PlayerCache.current.fetchPlayerInfo(killedById, (info) => {
				if(null != killedByPlayerItem){
					killedByPlayerItem.gameObject.SetActive(true);
					killedByPlayerItem.info = info;
					killedByPlayerItem.refresh();
				}
			}, false);
		} else {
			killedByPlayerItem.gameObject.SetActive(false);
		}
		
		AudioPlayer.current.stopMusic();
		if(rank == 1) {
			AudioPlayer.current.playSound("Victory", 0.3f);
		} else {
			AudioPlayer.current.playSound("Fail", 0.3f);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	protected void OnDestroy() {
		
	}
	
	void didPressOkBtn(GameObject btn){
		SocketManager.sharedManager().roomChannel.disconnectFromServer(null);
		Director.current.replaceScene("MenuScene");
	}
	
	/// <summary>
	/// The bar starts at expOld divided by the experience needed at lvOld. For each level gained it
	/// fills by 0.01 per frame to full, then lvOld is incremented and the bar resets. Finally it
	/// fills to expNew's share at lvNew. This changes the lvOld field itself.
	/// </summary>
	IEnumerator expTask() {
		curLvLabel.text = lvOld.ToString();
		nextLvLabel.text = (lvOld + 1).ToString();
		expLabel.text = string.Format("EXP +{0}", gainExp);
		expBar.value = (float)expOld / (float)CSVManager<ExpManager>.sharedManager().getExp(lvOld);

		while(lvNew > lvOld){
			while(expBar.value < 1){
				expBar.value += 0.01f;
				yield return 0;
			}
			lvOld++;
			expBar.value = 0;
			
			curLvLabel.text = lvOld.ToString();
			nextLvLabel.text = (lvOld + 1).ToString();
			
			yield return 0;
		}
		
		while(expBar.value < (float)expNew / (float)CSVManager<ExpManager>.sharedManager().getExp(lvNew)){
			expBar.value += 0.01f;
			yield return 0;
		}
	}
}
