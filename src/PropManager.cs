/*
 * Accessors for the "Prop" table keyed by propId, each with its own fallback used when the row or
 * cell is missing.
 */
using UnityEngine;
using System.Collections;

public class PropManager : CSVManager<PropManager>
{
	protected override void initKey(){
		filePath = "Prop";
		keyDataId = "propId";
	}

	/// <summary>
	/// Price and propType fall back to 0.
	/// </summary>
	public int getPrice(int propId){
		Hashtable info = this.getDataInfo (propId);
		if(info == null)
			return 0;
		return info.intForKey ("price", 0);
	}

	public int getPropType(int propId){
		Hashtable info = this.getDataInfo (propId);
		if(info == null)
			return 0;
		return info.intForKey ("propType", 0);
	}

	/// <summary>
	/// The column is named "interval"; an unknown propId yields 10f.
	/// </summary>
	public float getUseInterval(int propId){
		Hashtable info = this.getDataInfo (propId);
		if(info == null)
			return 10f;
		return info.floatForKey ("interval", 10f);
	}

	/// <summary>
	/// Stack limit and heavy fall back to 1 rather than 0.
	/// </summary>
	public int getPileLimit(int propId){
		Hashtable info = this.getDataInfo (propId);
		if(info == null)
			return 1;
		return info.intForKey ("pileLimit", 1);
	}

	/// <summary>
	/// An empty name means either an unknown propId or a blank cell.
	/// </summary>
	public string getIconName(int propId){
		Hashtable info = this.getDataInfo (propId);
		if(info == null)
			return string.Empty;
		return info.strForKey ("iconName", string.Empty);
	}

	public int getHeavy(int propId){
		Hashtable info = this.getDataInfo (propId);
		if(info == null)
			return 1;
		return info.intForKey ("heavy", 1);
	}
}
