/*
 * Drives the matchmaking screen. In single mode it enters the main scene at once with room 1.
 * Otherwise it asks for a ranked match and waits for a matchSuccess or matchFailed notification.
 * On success it connects the room channel and then enters the game. On failure, or after a
 * confirmed cancel, it pops this scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchSceneController : MonoBehaviour 
{	
	public GameObject cancelBtn;
	
	protected void Awake()
	{
		UIEventListener.Get(cancelBtn).onClick = didPressCancelBtn;
		
		NotificationCenter.DefaultCenter().addObserver(this, "matchSuccess", didRecvNotify_matchSuccess);
		NotificationCenter.DefaultCenter().addObserver(this, "matchFailed", didRecvNotify_matchFailed);
	}
	
	void Start()
	{
		if(UserData.current.singleMode)
		{
			enterGame(1);
		}
		else
		{
			SocketManager.sharedManager().startMatch(kBattleType.ranking, null, null);
		}
	}
	
	void Update () 
	{

	}
	
	protected void OnDestroy()
	{
		NotificationCenter.DefaultCenter().removeObserver(this);
	}
	
	//------------
	// Event
	//------------	
	private void didPressCancelBtn (GameObject btn)
	{		
		SocketManager.sharedManager().cancelMatch
		(kBattleType.ranking,
			(successInfo)=>{
				
				Director.current.popScene("MatchScene");
			},
			(failureInfo)=>{}
		);
	}
	
	private void didRecvNotify_matchSuccess(Notification noti)
	{
		// Without userInfo there is no room or address to connect to, so the notification is
		// ignored.
		if (null == noti.userInfo)
		{
			return;
		}
		
		int roomId = noti.userInfo.intForKey("roomId", 0);
		string url = noti.userInfo.strForKey("url", string.Empty);
		int port = noti.userInfo.intForKey("tcpPort", 0);
		Debug.Log(url + ":" + port);
		
		StartCoroutine(connectServer(roomId, url, port));
	}
	
	private void didRecvNotify_matchFailed(Notification noti)
	{
		var osd = OSD.showHintOsd(Localization.Get("ui_error_matchFail"));
		// The scene is left only once the player dismisses the hint.
		osd.btn1Block = ()=>
		{
			Destroy(osd.gameObject);
			Director.current.popScene("MatchScene");
		};
	}
	
	private void enterGame(int roomId)
	{
		var cfg = Director.current.mainSceneConfig;
		// Clearing first keeps values from an earlier game from carrying over before the room and
		// stage are set.
		cfg.clear();
		cfg.roomId = roomId;
		
		cfg.stageId = 11001; //online stage id
		Director.current.replaceScene("MainScene");
	}
	
	private IEnumerator connectServer(int roomId, string url, int port)
	{
		bool done = false;
		
		SocketManager.sharedManager().roomChannel.connectToServer
		(url, port, 
		()=>
		{
			Debug.Log("Socket Room channel connect success!");
			done = true;
		},
		()=>
		{
			Debug.Log("Socket Room channel connect failed!");
			// A failed connect ends the match as a failed one; the game is never entered.
			didRecvNotify_matchFailed(null);
			StopAllCoroutines();
		});
		
		// On failure, done never turns true, so it is StopAllCoroutines that ends this wait.
		yield return new WaitUntil(()=>done);

		enterGame(roomId);
	}
}
