/*
 * Maps a level to its experience requirement from the "Exp" table, keyed by "lv".
 */
using UnityEngine;
using System.Collections;

public class ExpManager : CSVManager<ExpManager>
{
	protected override void initKey(){
		filePath = "Exp";
		keyDataId = "lv";
	}

	/// <summary>
	/// Never returns 0: a missing row, missing cell or 0 cell all give 1; e.g. a row with exp 0
	/// returns 1, which keeps the exp bar divisor nonzero.
	/// </summary>
	public int getExp(int lv){
		Hashtable info = this.getDataInfo (lv);
		if(info == null)
			return 1;

		int exp = info.intForKey ("exp", 1);
		if (exp == 0) {
			exp = 1;
		}
		return exp;
	}
}
