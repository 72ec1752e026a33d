/*
 * Reacts only when MainSceneController.current's game status changes. It starts the guide
 * coroutine when the game becomes ongoing and stops all coroutines on a loss. Starting from ready
 * means the first status change is always handled.
 */
using UnityEngine;
using System.Collections;

public class GuideStage : MonoBehaviour {
	private MainSceneController ctrl;
	private kGameStatus stageStatusBuf = kGameStatus.ready;
	
	protected void Awake(){
		ctrl = MainSceneController.current;
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(ctrl.gameStatus != stageStatusBuf){
			switch(ctrl.gameStatus){
				case kGameStatus.ongoing:
					StartCoroutine(doGuideTask());
					break;
					
				case kGameStatus.lose:
					StopAllCoroutines();
					break;
					
				case kGameStatus.win:
					break;
			}
			
			stageStatusBuf = ctrl.gameStatus;
		}
	}
	
	IEnumerator doGuideTask(){
		yield return 0;
	}
}
