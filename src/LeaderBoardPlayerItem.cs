/*
 * Leaderboard row: rank label text, a plain colored label above rank 3, and a numbered background
 * sprite for the top three.
 */
using UnityEngine;

public class LeaderBoardPlayerItem : PlayerItem {

    [Header("LeaderBoard Player Item")]
    public UISprite rankBg;

    public int rank;

    protected override void refreshRank()
    {
        if(rankLabel != null)
            rankLabel.text = rank.ToString();

        if(rank > 3)
        {
            rankLabel.color = NGUITools.ParseColor("00ff60", 0);
            rankBg.enabled = false;
        }
        else
        {
            rankLabel.color = Color.white;
            rankBg.enabled = true;
            // The two-digit format gives names such as UI_RankBg02 for rank 2.
            rankBg.spriteName = string.Format("UI_RankBg{0:d2}", rank);
        }
    }
}
