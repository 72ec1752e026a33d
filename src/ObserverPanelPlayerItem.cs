/*
 * Extends a player item for the observer panel. It greys the avatar when no player is attached,
 * highlights the item whose player is the panel's target, and makes a click select that player as
 * the target.
 */
using UnityEngine;

public class ObserverPanelPlayerItem : PlayerItem
{
    [Header("Observer Panel Player Item")]
    public Player player;
    public ObserverPanel panel;
    public UISprite highlight;

    protected override void Update()
    {
        base.Update();

        if (null == player)
        {
            avatarSp.color = Color.gray;
            highlight.enabled = false;
        }
        else
        {
            highlight.enabled = player == panel.target;
        }
    }
    void OnClick()
    {
        if (player != null)
        {
            panel.target = player;
        }
    }

}
