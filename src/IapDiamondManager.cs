/*
 * Reads the "IapDiamond" table keyed by diamondId for price, while reward amounts come from a
 * fixed switch rather than the table.
 */
using UnityEngine;
using System.Collections;

public class IapDiamondManager : CSVManager<IapDiamondManager>
{
	protected override void initKey(){
		filePath = "IapDiamond";
		keyDataId = "diamondId";
	}

	/// <summary>
	/// Read from the "rmb" column; 0 when the id is unknown.
	/// </summary>
	public int getRmb(int diamondId){
		Hashtable info = this.getDataInfo (diamondId);
		if(info==null)
			return 0;

		return info.intForKey ("rmb", 0);
	}

	/// <summary>
	/// Not table-driven: ids 1 to 3 give 1200, 6300 and 13200; ids 4, 5 and 6 all give 28800; any
	/// other id gives 0.
	/// </summary>
	public int getDiamondReward(int diamondId){
		int reward = 0;
		switch (diamondId) {
		case 1:
			reward = 1200;
			break;
		case 2:
			reward = 6300;
			break;
		case 3:
			reward = 13200;
			break;
		case 4:
			reward = 28800;
			break;
		case 5:
			reward = 28800;
			break;
		case 6:
			reward = 28800;
			break;
		}

		return reward;
	}
}
