using System.Collections;


/// <summary>
/// 技能管理器。
/// </summary>
public class SkillManager : CSVManager<SkillManager>
{
    protected override void initKey()
    {
        filePath = "Skill";
        keyDataId = "skillId";
    }


    /// <summary>
    /// 获取技能的使用冷却时间。
    /// </summary>
    /// <returns>The use interval.</returns>
    /// <param name="skillId">Skill identifier.</param>
    public float getUseInterval(int skillId)
    {
        // An unknown skill id and a row without an interval both fall back to 300.
        Hashtable info = getDataInfo (skillId);
        if (info == null) {
            return 300f;
        }
        return info.floatForKey ("interval", 300f);
    }
}
