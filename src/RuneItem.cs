/*
 * Shows one rune's icon, frame, name, description, level, count and required level in optional UI
 * widgets, looking each value up by propInfo.propId in the RuneManager table. refresh runs every
 * per-widget step. Each step skips a widget that is unassigned and blanks it when propInfo is null
 * or propId is 0. Subclasses add click handling and may override the name and description steps.
 */
using UnityEngine;

public class RuneItem : MonoBehaviour {
    /// <summary>
    /// Holds the rune to show. A null value or a propId of 0 counts as an empty item.
    /// </summary>
    public PropInfo propInfo;

    public UILabel nameLabel;

    public UILabel descriptionLabel;

    public UILabel cntLabel;

    public UISprite iconSp;

    public UISprite frameSp;

    public UILabel lvLabel;

    public UILabel demandLvLabel;

    public GameObject tipNode;

    protected virtual void Awake () {
    }

    /// <summary>
    /// Call this after assigning propInfo so the widgets match it; Awake does not call it.
    /// </summary>
    public virtual void refresh () {
        refreshIcon ();
        refreshFrameSp ();
        refreshNameLabel ();
        refreshDescriptionLabel ();
        refreshLvLabel ();
        refreshCntLabel ();
        refreshDemandLvLabel ();
    }

    private void refreshIcon () {
        if (iconSp != null) {
            if (propInfo != null && propInfo.propId != 0) {
                iconSp.spriteName = CSVManager<RuneManager>.sharedManager ().getIconName (propInfo.propId);
            } else {
                iconSp.spriteName = string.Empty;
            }
        }
    }

    private void refreshFrameSp () {
        if (frameSp != null) {
            if (propInfo != null && propInfo.propId != 0) {
                frameSp.spriteName = CSVManager<RuneManager>.sharedManager ().getFrameName (propInfo.propId);
            } else {
                frameSp.spriteName = string.Empty;
            }
        }
    }

    private void refreshCntLabel () {
        if (cntLabel != null) {
            if (propInfo == null || propInfo.propId == 0) {
                cntLabel.text = string.Empty;
            } else {
                // The count comes from propInfo itself, not from the RuneManager table.
                cntLabel.text = propInfo.cnt.ToString ();
            }
        }
    }

    protected virtual void refreshNameLabel () {
        if (nameLabel != null) {
            if (propInfo != null && propInfo.propId != 0) {
                nameLabel.text = CSVManager<RuneManager>.sharedManager ().getName (propInfo.propId);
            } else {
                nameLabel.text = string.Empty;
            }
        }
    }

    protected virtual void refreshDescriptionLabel () {
        if (descriptionLabel != null) {
            if (propInfo != null && propInfo.propId != 0) {
                descriptionLabel.text = CSVManager<RuneManager>.sharedManager ().getDescription (propInfo.propId);
            } else {
                descriptionLabel.text = string.Empty;
            }
        }
    }

    private void refreshLvLabel () {
        if (lvLabel != null) {
            if (propInfo != null && propInfo.propId != 0) {
                // Shows the table level as a Roman numeral, so level 4 gives "IV".
                lvLabel.text = numberToRoma (CSVManager<RuneManager>.sharedManager ().getLv (propInfo.propId));
            } else {
                lvLabel.text = string.Empty;
            }
        }
    }

    private void refreshDemandLvLabel () {
        if (demandLvLabel != null) {
            if (propInfo != null && propInfo.propId != 0) {
                int demandLv = CSVManager<RuneManager>.sharedManager ().getDemandLv (propInfo.propId);
                demandLvLabel.text = demandLv.ToString ();
                // Uses the label's own gradientTop color when the player's level meets the
                // requirement and gradientBottom otherwise; for example, player level 10 against a
                // demand of 12 gets gradientBottom.
                if (UserData.current.lv >= demandLv) {
                    demandLvLabel.color = demandLvLabel.gradientTop;
                } else {
                    demandLvLabel.color = demandLvLabel.gradientBottom;
                }
            } else {
                demandLvLabel.text = string.Empty;
            }
        }
    }

    protected string numberToRoma (int number) {
        string[] strArr = { "I", "II", "III", "IV", "V", "VI" };
        string result = string.Empty;
        if (number > 0 && number <= strArr.Length) {
            result = strArr[number - 1];
        }
        return result;
    }

    /// <summary>
    /// NGUI calls this with val true on press and false on release, so the tip shows only while the
    /// item is held. Without a positive propId the tip stays hidden.
    /// </summary>
    protected virtual void OnPress(bool val) {
        if (tipNode != null) {
            if (propInfo != null && propInfo.propId > 0) {
                tipNode.SetActive (val);
            } else {
                tipNode.SetActive (false);
            }
        }
    }
}
