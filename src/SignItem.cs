/*
 * Shows one day of the sign-in panel. refresh uses the cell's position among its siblings to mark
 * it as signed and to number its day label, then shows the rune view or the prop view for its
 * reward.
 */
using UnityEngine;

public class SignItem : MonoBehaviour
{
    public PropInfo propInfo;
    public SignPanel panel;
    public PropItem propItem;
    public RuneItem runeItem;
    public GameObject signedNode;
    public UILabel dayLabel;

    public void refresh()
    {
        // The sibling index is the zero-based day. Example: index 2 with signedDays 3 is shown as
        // signed and labelled as day 3.
        int index = transform.GetSiblingIndex();
        signedNode.SetActive(index < panel.signedDays);

        dayLabel.text = string.Format(Localization.Get("ui_signIn_Day"), index + 1);

        // With no reward set, only the signed mark and the day label are updated.
        if (null == propInfo)
        {
            return;
        }

        if (propInfo.isRune())
        {
            runeItem.gameObject.SetActive(true);
            propItem.gameObject.SetActive(false);
            runeItem.propInfo = propInfo;
            runeItem.refresh();
        }
        else
        {
            runeItem.gameObject.SetActive(false);
            propItem.gameObject.SetActive(true);
            propItem.propInfo = propInfo;
            propItem.refresh();
        }
    }
}
