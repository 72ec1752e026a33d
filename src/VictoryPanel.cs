/*
 * Victory screen. On Start it marks the game as won and ends it, counts up time, kills and the
 * heavy figure from zero, shows the stage's sprite and plays the victory sound. Its buttons return
 * to the menu scene or open the share menu.
 */
using UnityEngine;

public class VictoryPanel : MonoBehaviour 
{
	public UISprite	stageSp;
	public UILabel	timeLabel;
	public UILabel	killLabel;
	public UILabel	heavyLabel;
	public GameObject menuBtn;
	public GameObject shareBtn;
	
	public GameObject challengeNode;
	
	private MainSceneController ctrl;
	
	protected void Awake()
	{
		UIEventListener.Get(menuBtn).onClick = didPressMenuBtn;
		UIEventListener.Get(shareBtn).onClick = didPressShareBtn;
		// Cached in Awake because Start uses it to end the game.
		ctrl = MainSceneController.current;
	}
	
	// Use this for initialization
	void Start () 
	{
		
		ctrl.gameStatus = kGameStatus.win;
		ctrl.gameOver();
		
		var time = ctrl.gameTime;
		var killCnt = Character.current.killCnt;
		var heavyCnt = Character.current.getHeavy();
		
		timeLabel.changeTimeMinSec(0, time, 1);
		killLabel.changeNumber(0, killCnt, 1);
		heavyLabel.changeNumber(0, heavyCnt, 1);
		
		// The sprite name is the stage id's number as text.
		stageSp.spriteName	= Director.current.mainSceneConfig.stageId.ToString();
		
		AudioPlayer.current.stopMusic();
		AudioPlayer.current.playSound("Victory", 0.3f);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
	//------------
	// Event
	//------------
	private void didPressMenuBtn(GameObject btn)
	{
		Director.current.replaceScene("MenuScene");
	}
	
	private void didPressShareBtn(GameObject btn)
	{
		ShareController.current.showShareMenu();
	}

	
}
