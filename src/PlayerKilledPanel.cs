/*
 * Shows a kill notice with the two players' nicknames, lays out its pieces right to left starting
 * from the killed player's label, and removes itself after three seconds.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerKilledPanel : MonoBehaviour
{
    public Player killedPlayer;
    public Player byPlayer;  

    [Header("UI Stuff")]
    public UILabel killedPlayerLabel;
    public UILabel byPlayerLabel;
    public UISprite killIcon;
    public UISprite bg;

    void Start()
    {
        // killed player label
        if (killedPlayer != null)
        {
            killedPlayerLabel.text = killedPlayer.playerInfo.nickname;
        }
        else
        {
            killedPlayerLabel.text = string.Empty;
        }
        // by player label
        if (byPlayer != null)
        {
            byPlayerLabel.text = byPlayer.playerInfo.nickname;
        }
        else
        {
            byPlayerLabel.text = string.Empty;
        }
        // kill icon
        killIcon.transform.localPosition = killedPlayerLabel.transform.localPosition -
            new Vector3(killedPlayerLabel.width + 24, 0, 0);
        // Like the icon above it, the killer label goes left of the previous piece by that piece's
        // width plus a 24-unit gap.
        byPlayerLabel.transform.localPosition = killIcon.transform.localPosition -
            new Vector3(killIcon.width + 24, 0, 0);
        // Example: the killed label sits at x 0 and is 100 wide, the icon is 40 wide and the
        // killer label 80 wide. The icon lands at -124 and the killer label at -188, so the
        // background width becomes 188 + 80 + 24 = 292.
        bg.width = -(int)(byPlayerLabel.transform.localPosition.x - byPlayerLabel.width - 24);

        GameObject.Destroy(gameObject, 3);
    }
    void Update()
    {

    }

}
