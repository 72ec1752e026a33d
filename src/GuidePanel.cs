/*
 * Tutorial panel. Start destroys every other GuidePanel under the same parent, so only the newest
 * one remains. OK closes it and, for the gameGoal and move steps, opens the guide with the next
 * enum value.
 */
using UnityEngine;

public class GuidePanel : MonoBehaviour {
	public GameObject okBtn;
	public Guider.kGuideId guideId;

	protected void Awake(){
		UIEventListener.Get(okBtn).onClick = didPressOkBtn;
	}
	
	// Use this for initialization
	void Start () {
		GuidePanel[] panels = gameObject.transform.parent.GetComponentsInChildren<GuidePanel>();
		foreach(var panel in panels){
			if(panel != this){
				Destroy(panel.gameObject);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	protected void OnDestroy() {
		
	}
	
	void didPressOkBtn(GameObject btn){
		Destroy(gameObject);

		switch(guideId){
			case Guider.kGuideId.gameGoal:
			case Guider.kGuideId.move:
				Guider.current.showGuidePanel(guideId + 1);
				break;
				
			default:
				break;
		}
	}
}
