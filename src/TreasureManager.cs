using System.Collections;


/// <summary>
/// 宝箱管理器。
/// </summary>
public class TreasureManager : CSVManager<TreasureManager>
{
    protected override void initKey()
    {
        filePath = "Treasure";
        keyDataId = "treasureId";
    }


	/// <summary>
	/// 获取解锁的货币类型。
	/// </summary>
	/// <returns>The money type.</returns>
	/// <param name="id">Identifier.</param>
	public kMoneyType getMoneyType(int id)
	{
		Hashtable info = getDataInfo (id);
		if (info == null) {
			return kMoneyType.coin;
		}
		// Unlike SkinManager, this reads the type through valueForKey with a kMoneyType default
		// rather than through intForKey and a cast.
		return info.valueForKey ("moneyType", kMoneyType.coin);
	}


	/// <summary>
	/// 获取解锁价格。
	/// </summary>
	/// <returns>The price.</returns>
	/// <param name="id">Identifier.</param>
	public int getPrice(int id)
	{
		Hashtable info = getDataInfo (id);
		if (info == null) {
			return 0;
		}
		// A missing row or price column gives 0.
		return info.intForKey ("price", 0);
	}
}
