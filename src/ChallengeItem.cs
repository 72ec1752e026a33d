/*
 * Marks one stage challenge as complete for a selected level, and can also show the level it was
 * completed at.
 */
using UnityEngine;

public class ChallengeItem : MonoBehaviour 
{
	public kChallengeId 	challengeId;
	public UISprite			completeSp;
	
	[Header("Optional")]
	public UILabel			levelLabel;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	public void refresh(StageInfo stage, int selectedLv)
	{		
		var info = stage.getChallengeInfo((int)challengeId);
		// A completed level of 2 lights this for selectedLv 1 or 2 but not for 3.
		completeSp.enabled = (info.completeLv >= selectedLv);
		
		if (null != levelLabel)
		{
			levelLabel.text = info.completeLv.ToString();
		}
	}
}
