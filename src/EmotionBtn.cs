using UnityEngine;

/// <summary>
/// Hold to open the emote panel, drag over an emote, release on it to send.
/// </summary>
public class EmotionBtn : MonoBehaviour {
	public GameObject emotionPanel;
	public UIGrid container;
	
	//item selected by mouse or touch
	private UICamera.MouseOrTouch touch;
	private GameObject hitItem;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnPress(bool val){
		emotionPanel.SetActive(val);
		
		if(val){//touch begin
			// The touch is stored so drag and release can read which object the finger is over.
			touch = UICamera.currentTouch;
		} else {//touch end
			if(null == touch || null == touch.last){
				return;
			}
			GameObject curItem = touch.last;
			
			// Only releases over a child of the grid count as a choice; releasing elsewhere
			// cancels.
			if(curItem.transform.IsChildOf(container.transform)){
				curItem.transform.localScale = new Vector3(1, 1, 1);
				
				didSelectItem(curItem);
			}
				
			touch = null;
		}
	}
	
	void OnDrag(Vector2 delta){
		if(null == touch || null == touch.last){
			return;
		}
		GameObject curItem = touch.last;
		
		if(curItem.transform.IsChildOf(container.transform)){	//select
			if(null != hitItem && hitItem != curItem){
				hitItem.transform.localScale = new Vector3(1, 1, 1);
			}
			
			hitItem = curItem;
			// The hovered emote is enlarged slightly as selection feedback and reset when leaving.
			hitItem.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
		} else if(null != hitItem) {				//unselect
			hitItem.transform.localScale = new Vector3(1, 1, 1);
			hitItem = null;
		}
	}
	
	void didSelectItem(GameObject item){
		// The emote id comes from sibling order in the grid, so reordering children changes what
		// is sent.
		int idx = item.transform.GetSiblingIndex();
		
		//broadcast to other users in room
		LockStepCmd cmd = new LockStepCmd();
		cmd.playerId = UserData.current.userId;
		cmd.action = kLockStepAction.showEmotion;
		cmd.targetId = idx + 1; //emotion item is 1 base,
	
		LockStepController.current.addCmdToSendBuffer(cmd);
	}
}
