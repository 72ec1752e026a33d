/*
 * Accessors for the "Rune" table keyed by runeId, covering level, upgrade and decompose prices,
 * icon and frame names, and the same stat and bonus columns the Armor table uses. Most getters
 * return 0, 0f or an empty string when the rune is unknown; the required level returns 1.
 */
using UnityEngine;
using System.Collections;

public class RuneManager : CSVManager<RuneManager>
{
	protected override void initKey(){
		filePath = "Rune";
		keyDataId = "runeId";
	}

	/// <summary>
	/// Reads the "level" column, not "lv".
	/// </summary>
	public int getLv(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0;

		return info.intForKey ("level", 0);
	}

	/// <summary>
	/// Both prices are integers and default to 0.
	/// </summary>
	public int getUpgradePrice(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0;
		
		return info.intForKey ("upgradePrice", 0);
	}

	public int getDecomposePrice(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0;
		
		return info.intForKey ("decomposePrice", 0);
	}

	/// <summary>
	/// Icon and frame are sprite names; empty when the row or cell is missing.
	/// </summary>
	public string getIconName(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return string.Empty;
		return info.strForKey ("iconName", string.Empty);
	}

	public string getFrameName(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return string.Empty;
		return info.strForKey ("frameName", string.Empty);
	}

	/// <summary>
	/// The stat getters from here on read the same column names as ArmorManager, with the same int
	/// or float type per column.
	/// </summary>
	public float getGeneralDefence(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("generalDefence", 0f);
	}

	public float getMeleeDefence(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("meleeDefence", 0f);
	}

	public float getRangeDefence(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("rangeDefence", 0f);
	}

	public float getDodge(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("dodge", 0f);
	}

	public float getCritical(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("critical", 0f);
	}

	/// <summary>
	/// hp is read as an int, so a fractional cell is not carried through as a float.
	/// </summary>
	public int getHp(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0;
		
		return info.intForKey ("hp", 0);
	}

	public float getMoveSpeed(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("moveSpeed", 0f);
	}

	/// <summary>
	/// Potion and bomb bonuses are ints; the duration bonuses below are floats.
	/// </summary>
	public int getHealPotionBonus(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0;
		
		return info.intForKey ("healPotionBonus", 0);
	}

	public int getBombDamageBonus(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0;
		
		return info.intForKey ("bombDamageBonus", 0);
	}

	public float getShieldDurationBonus(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("shieldDurationBonus", 0f);
	}

	public float getRadarDurationBonus(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("radarDurationBonus", 0f);
	}

	public float getSpeedPotionDurationBonus(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("speedPotionDurationBonus", 0f);
	}

	/// <summary>
	/// Same general, melee and range ap split as the defence columns.
	/// </summary>
	public float getGeneralAp(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("generalAp", 0f);
	}

	public float getMeleeAp(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("meleeAp", 0f);
	}

	public float getRangeAp(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("rangeAp", 0f);
	}

	/// <summary>
	/// Reads "demandLevel"; both fallbacks are 1, so an unknown rune asks for level 1.
	/// </summary>
	public int getDemandLv(int runeId){
		Hashtable info = this.getDataInfo (runeId);
		if (info == null)
						return 1;

		return info.intForKey ("demandLevel", 1);
	}
}
