/*
 * Killer row on the result screen. It shows an add-friend button or an already-added hint based on
 * UserData's friend list. A successful add request puts the id into that list and swaps the button
 * for the hint.
 */
using UnityEngine;

public class GameOverPanelPlayerItem : PlayerItem {
	[Header("GameOverPanelPlayerItem")]
	public GameObject addBtn;
	public GameObject addedHint;
	
	protected override void Awake() {
		base.Awake();
		
		UIEventListener.Get(addBtn).onClick = didPressAddBtn;
	}

	public override void refresh(){
		base.refresh();
		
		if(UserData.current.isMyFriend(info.playerId)){
			addBtn.SetActive(false);
			addedHint.SetActive(true);
		} else {
			addBtn.SetActive(true);
			addedHint.SetActive(false);
		}
	}
	
	void didPressAddBtn(GameObject btn){
		// Guards against sending a second request once the id is already in the friend list.
		if(UserData.current.isMyFriend(info.playerId)){
			return;
		}
		
		SocketManager.sharedManager().addFriend(info.playerId, (successInfo) => {
			UserData.current.friendList.Add(info.playerId);
			
			if(null != this){//GameOverPanel may destroyed
				addBtn.SetActive(false);
				addedHint.SetActive(true);
			}
		}, null);
	}
}
