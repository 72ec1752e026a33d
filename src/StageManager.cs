using System.Collections;


/// <summary>
/// 战场参数管理器。
/// </summary>
public class StageManager : CSVManager<StageManager>
{
    protected override void initKey()
    {
        filePath = "Stage";
        keyDataId = "stageId";
    }


    /// <summary>
    /// 获取解锁价格。
    /// </summary>
    /// <returns>The unlock price.</returns>
    /// <param name="stageId">Stage identifier.</param>
    public int getUnlockPrice(int stageId)
    {
        // An unknown stage or a missing price column gives 0.
        Hashtable info = getDataInfo (stageId);
        if (info == null) {
            return 0;
        }
        return info.intForKey ("unlockPrice", 0);
    }


    /// <summary>
    /// 获取解锁所需的RMB。
    /// </summary>
    /// <returns>The unlock rmb.</returns>
    /// <param name="stageId">Stage identifier.</param>
    public int getUnlockRmb(int stageId)
    {
        Hashtable info = getDataInfo (stageId);
        if (info == null) {
            return 0;
        }
        // This reads the column named "rmb", and gives 0 for an unknown stage.
        return info.intForKey ("rmb", 0);
    }
}
