/*
 * Shows a player's list position, with a badge for the top three.
 */
using UnityEngine;

public class RankScenePlayerItem : PlayerItem 
{
	[Header("Rank Scene Player Item")]
	public UISprite	rankBg;
	
	public int rank;
	
	protected override void refreshRank ()
	{
		if (null != rankLabel)
		{
			rankLabel.text = rank.ToString();
		}
		
		// Ranks 1 to 3 get white text and sprites such as UI_RankBg01; lower ranks turn green and
		// lose the badge.
		if (rank > 3)
		{
			rankLabel.color = NGUITools.ParseColor("00ff60", 0);
			rankBg.enabled = false;
		}
		else
		{			
			rankLabel.color = Color.white;
			rankBg.spriteName = string.Format("UI_RankBg{0:d2}", rank);
		}

	}
}
