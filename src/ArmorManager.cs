/*
 * Typed accessors for the "Armor" table, built on CSVManager's load, checksum and lookup by
 * armorId. Every getter fetches the row with getDataInfo and returns 0 or 0f when the id is
 * unknown or the table failed its checksum.
 */
using UnityEngine;
using System.Collections;

public class ArmorManager : CSVManager<ArmorManager>
{
	/// <summary>
	/// Called from the base constructor before loading, so these two fields must be set here or the
	/// load reads the wrong file and matches on the wrong column.
	/// </summary>
	protected override void initKey(){
		filePath = "Armor";
		keyDataId = "armorId";
	}

	/// <summary>
	/// Read as an int; the stat getters below mix int columns (hp, healPotionBonus,
	/// bombDamageBonus) with float columns, and the return type follows the column.
	/// </summary>
	public int getClassify(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0;

		return info.intForKey ("classify", 0);
	}

	/// <summary>
	/// Defence, dodge, critical and move speed are read as floats; a missing column also yields 0f,
	/// so a blank cell and an unknown armorId look the same to callers.
	/// </summary>
	public float getGeneralDefence(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("generalDefence", 0f);
	}
	
	public float getMeleeDefence(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("meleeDefence", 0f);
	}
	
	public float getRangeDefence(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("rangeDefence", 0f);
	}
	
	public float getDodge(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("dodge", 0f);
	}
	
	public float getCritical(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("critical", 0f);
	}
	
	public int getHp(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0;
		
		return info.intForKey ("hp", 0);
	}
	
	public float getMoveSpeed(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("moveSpeed", 0f);
	}
	
	/// <summary>
	/// Potion and bomb bonuses are whole numbers, while the duration bonuses below are floats.
	/// </summary>
	public int getHealPotionBonus(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0;
		
		return info.intForKey ("healPotionBonus", 0);
	}
	
	public int getBombDamageBonus(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0;
		
		return info.intForKey ("bombDamageBonus", 0);
	}
	
	public float getShieldDurationBonus(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("shieldDurationBonus", 0f);
	}
	
	public float getRadarDurationBonus(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("radarDurationBonus", 0f);
	}
	
	public float getSpeedPotionDurationBonus(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("speedPotionDurationBonus", 0f);
	}

	/// <summary>
	/// The three ap columns follow the same general, melee and range split as the defence columns.
	/// </summary>
	public float getGeneralAp(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0f;

		return info.floatForKey ("generalAp", 0f);
	}
	
	public float getMeleeAp(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("meleeAp", 0f);
	}
	
	public float getRangeAp(int armorId){
		Hashtable info = this.getDataInfo (armorId);
		if(info == null)
			return 0f;
		
		return info.floatForKey ("rangeAp", 0f);
	}
}
