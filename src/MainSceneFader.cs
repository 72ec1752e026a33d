/*
 * Plays the main scene's opening. fadeInTask1 shows the mask and fades in the current stage's
 * name. fadeInTask2 then fades the inherited mask and scales the name. Because fadeInTask2
 * destroys the fader's object, it has to run last.
 */
using System.Collections;
using UnityEngine;

public class MainSceneFader : SceneFader
{
	[Header("MainSceneFader")]
	public UILabel stageNameLabel;
	public TweenAlpha stageNameTweenAlpha;
	public TweenScale stageNameTweenScale;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public IEnumerator fadeInTask1()
	{
		mask.gameObject.SetActive(true);
		
		//stageName
		var stageName = "N/A";
		var stageId = (kStageId)Director.current.mainSceneConfig.stageId;
		// The guide and coin stages use fixed localized names; any other id is looked up in the
		// stage table.
		switch(stageId)
		{
		case kStageId.guide:
			stageName = Localization.Get("stage_name_11000");
			break;
		case kStageId.coin:
			stageName = Localization.Get("ui_goldStage");
			break;
		default:
			stageName = CSVManager<StageManager>.sharedManager().getName(Director.current.mainSceneConfig.stageId);
			break;
		}
		stageNameLabel.text = stageName;
		stageNameTweenAlpha.enabled = true;
		stageNameTweenAlpha.from = 0;
		stageNameTweenAlpha.to = 1;
		stageNameTweenAlpha.ResetToBeginning();
		stageNameTweenAlpha.PlayForward();
		
		// Waits one alpha-tween duration, so the name is fully shown before the caller goes on.
		yield return new WaitForSeconds(stageNameTweenAlpha.duration);
	}
	
	public IEnumerator fadeInTask2()
	{
		maskTweenAlpha.enabled = true;
		maskTweenAlpha.ResetToBeginning();
		maskTweenAlpha.PlayForward();
		
		stageNameTweenScale.enabled = true;
		stageNameTweenScale.ResetToBeginning();
		stageNameTweenScale.PlayForward();

		yield return new WaitForSeconds(maskTweenAlpha.duration);

		Destroy(gameObject);
	}
}
