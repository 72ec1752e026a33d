/*
 * Describes a piece of armor by its id alone. Each property reads its value again from the
 * ArmorManager table through CSVManager on every access, so nothing is cached, and an instance
 * serialized by Unity stores only the id. The static getEmptyArmorId gives the placeholder prop id
 * for an empty slot of a given armor class.
 */
using UnityEngine;

/*
 * 盔甲对象类
 */
[System.Serializable]
public  class ArmorInfo 
{
    public int armorId;
    public ArmorInfo(int armorId)
    {
        this.armorId = armorId;
    }

    public float generalDefense
    {
        get {
            return CSVManager<ArmorManager>.sharedManager().getGeneralDefence(armorId);
        }
    }

    public float meleeDefense
    {
        get {
            return CSVManager<ArmorManager>.sharedManager().getMeleeDefence(armorId);
        }
    }

    public float rangeDefense
    {
        get {
            return CSVManager<ArmorManager>.sharedManager().getRangeDefence(armorId);
        }
    }

    /// <summary>
    /// The table returns a raw number, which is cast to kArmorClassify with no range check.
    /// </summary>
    public kArmorClassify classify
    {
        get {
            return (kArmorClassify)CSVManager<ArmorManager>.sharedManager().getClassify(armorId);
        }
    }

    /// <summary>
    /// Maps each of the four armor classes to its empty-slot kPropId value. Any other classify
    /// value falls to the default branch and returns 0.
    /// </summary>
    public static int getEmptyArmorId(kArmorClassify classify)
    {
        int armorId=0;
        switch (classify) {
            case kArmorClassify.helmet:
                armorId = (int)kPropId.emptyHelmet;
                break;

            case kArmorClassify.breastPlate:
                armorId = (int)kPropId.emptyBreastPlate;
                break;

            case kArmorClassify.cuish:
                armorId = (int)kPropId.emptyCuish;
                break;

            case kArmorClassify.boot:
                armorId = (int)kPropId.emptyBoot;
                break;

            default:
                break;
        }
        return armorId;
    }
}
