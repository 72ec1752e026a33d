using System.Collections;


/// <summary>
/// 技能皮肤管理器。
/// </summary>
public class SkinManager : CSVManager<SkinManager>
{
    /// <summary>
    /// These name the Skin table and its skinId key column for the lookups in getDataInfo.
    /// </summary>
    protected override void initKey()
    {
        filePath = "Skin";
        keyDataId = "skinId";
    }

    
    /// <summary>
    /// 获取年龄。
    /// </summary>
    /// <returns>The age.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public string getAge(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            // Age is kept as a string. A missing row and a missing column both give "18".
            return "18";
        }
        return info.strForKey ("age", "18");
    }


    /// <summary>
    /// 获取故事简介。
    /// </summary>
    /// <returns>The story.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public string getStory(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return string.Empty;
        }
        string story = info.strForKey ("story", string.Empty);
        // The column holds a localization key, not display text. A row without one still passes
        // the empty key to Localization.Get.
        return Localization.Get (story, true);
    }


    /// <summary>
    /// 获取人物简介。
    /// </summary>
    /// <returns>The approach.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public string getApproach(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return string.Empty;
        }
        string approach = info.strForKey ("approach", string.Empty);
        // This is the same as getStory: the column is a localization key, and a missing row
        // returns string.Empty without a lookup.
        return Localization.Get (approach, true);
    }


    /// <summary>
    /// 皮肤是否可以购买。
    /// </summary>
    /// <returns><c>true</c>, if buy was cans, <c>false</c> otherwise.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public bool canBuy(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return false;
        }
        // Any positive value counts as buyable. Zero, negative or absent means not buyable.
        if (info.intForKey ("canBuy", 0) > 0) {
            return true;
        }
        return false;
    }
    

    /// <summary>
    /// 获取解锁货币类型。
    /// </summary>
    /// <returns>The unlock money type.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public kMoneyType getUnlockMoneyType(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return kMoneyType.coin;
        }
        // The stored integer is cast straight to kMoneyType, so a number with no matching member
        // still casts. A missing row or column gives coin.
        return (kMoneyType)info.intForKey ("moneyType", (int)kMoneyType.coin);
    }


    /// <summary>
    /// 获取解锁价格。
    /// </summary>
    /// <returns>The price.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public int getUnlockPrice(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0;
        }
        // A missing row or price column reads as 0.
        return info.intForKey ("unlockPrice", 0);
    }


    /// <summary>
    /// 获取通用防御力。
    /// </summary>
    /// <returns>The general defence.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public float getGeneralDefence(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0f;
        }
        // The defence, dodge and critical getters all return 0 for an unknown skin, so a missing
        // row adds nothing to these stats.
        return info.floatForKey ("generalDefence", 0f);
    }


    /// <summary>
    /// 获取近战防御力。
    /// </summary>
    /// <returns>The melee defence.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public float getMeleeDefence(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0f;
        }
        return info.floatForKey ("meleeDefence", 0f);
    }


    /// <summary>
    /// 获取远程防御力。
    /// </summary>
    /// <returns>The range defence.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public float getRangeDefence(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0f;
        }
        return info.floatForKey ("rangeDefence", 0f);
    }


    /// <summary>
    /// 获取闪避。
    /// </summary>
    /// <returns>The dodge.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public float getDodge(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0f;
        }
        return info.floatForKey ("dodge", 0f);
    }


    /// <summary>
    /// 获取暴击率。
    /// </summary>
    /// <returns>The critical.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public float getCritical(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0f;
        }
        return info.floatForKey ("critical", 0f);
    }


    /// <summary>
    /// 获取血量。
    /// </summary>
    /// <returns>The hp.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public int getHp(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0;
        }
        // Hp is an integer and is 0 for an unknown skin or a row without hp.
        return info.intForKey ("hp", 0);
    }


    /// <summary>
    /// 获取移动速度。
    /// </summary>
    /// <returns>The move speed.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public float getMoveSpeed(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0f;
        }
        // Move speed defaults to 0, not 1, for a missing row or column.
        return info.floatForKey ("moveSpeed", 0f);
    }


    /// <summary>
    /// 获取药水的回血效果加成。
    /// </summary>
    /// <returns>The heal potion bonus.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public int getHealPotionBonus(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0;
        }
        // Potion and bomb bonuses are integers, while the duration bonuses below are floats. All
        // of them default to 0.
        return info.intForKey ("healPotionBonus", 0);
    }


    /// <summary>
    /// 获取炸弹的伤害加成。
    /// </summary>
    /// <returns>The bomb damage bonus.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public int getBombDamageBonus(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0;
        }
        return info.intForKey ("bombDamageBonus", 0);
    }


    /// <summary>
    /// 获取护盾药水的持续时间加成。
    /// </summary>
    /// <returns>The shield duration bonus.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public float getShieldDurationBonus(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0f;
        }
        return info.floatForKey ("shieldDurationBonus", 0f);
    }


    /// <summary>
    /// 获取雷达药水的持续时间加成。
    /// </summary>
    /// <returns>The radar duration bonus.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public float getRadarDurationBonus(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0f;
        }
        return info.floatForKey ("radarDurationBonus", 0f);
    }
    

    /// <summary>
    /// 获取加速药水的持续时间加成。
    /// </summary>
    /// <returns>The speed potion duration bonus.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public float getSpeedPotionDurationBonus(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0f;
        }
        return info.floatForKey ("speedPotionDurationBonus", 0f);
    }


    /// <summary>
    /// 获取通用攻击力。
    /// </summary>
    /// <returns>The general ap.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public float getGeneralAp(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0f;
        }
        // Attack values default to 0 for an unknown skin, like the defence values.
        return info.floatForKey ("generalAp", 0f);
    }


    /// <summary>
    /// 获取近战攻击力。
    /// </summary>
    /// <returns>The melee ap.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public float getMeleeAp(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0f;
        }
        return info.floatForKey ("meleeAp", 0f);
    }


    /// <summary>
    /// 获取远程攻击力。
    /// </summary>
    /// <returns>The range ap.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public float getRangeAp(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0f;
        }
        return info.floatForKey ("rangeAp", 0f);
    }


    /// <summary>
    /// 获取技能。
    /// </summary>
    /// <returns>The skill.</returns>
    /// <param name="skinId">Skin identifier.</param>
    public int getSkill(int skinId)
    {
        Hashtable info = getDataInfo (skinId);
        if (info == null) {
            return 0;
        }
        // The skill id is 0 when the skin or the column is missing.
        return info.intForKey ("skill", 0);
    }
}
