/*
 * Typed accessors for the "Enemy" table, keyed by enemyType through CSVManager. Numeric getters
 * default to 0 when the row or cell is absent, except height, which defaults to 2f. The two mode
 * getters convert cells to Enemy enums, falling back to melee attack and walk movement.
 */
using UnityEngine;
using System.Collections;

public class EnemyManager : CSVManager<EnemyManager>
{
	/// <summary>
	/// Runs inside the base constructor ahead of loading; the id column here is "enemyType", the
	/// same key name the AITask table uses.
	/// </summary>
	protected override void initKey(){
		filePath = "Enemy";
		keyDataId = "enemyType";
	}
	
	public int getHpMax(int enemyType){
		Hashtable info = this.getDataInfo (enemyType);
		if(info == null)
			return 0;
		return info.intForKey ("hpMax", 0);
	}

	public int getAttackPower(int enemyType){
		Hashtable info = this.getDataInfo (enemyType);
		if(info == null)
			return 0;
		return info.intForKey ("attackPower", 0);
	}

	/// <summary>
	/// Range and interval are floats; attack power and hp max are ints.
	/// </summary>
	public float getAttackRange(int enemyType){
		Hashtable info = this.getDataInfo (enemyType);
		if(info == null)
			return 0f;
		return info.floatForKey ("attackRange", 0f);
	}
	public float getAttackInterval(int enemyType){
		Hashtable info = this.getDataInfo (enemyType);
		if(info == null)
			return 0f;
		return info.floatForKey ("attackInterval", 0f);
	}

	public float getMoveSpeed(int enemyType){
		Hashtable info = this.getDataInfo (enemyType);
		if(info == null)
			return 0f;
		return info.floatForKey ("moveSpeed", 0f);
	}

	public int getScore(int enemyType){
		Hashtable info = this.getDataInfo (enemyType);
		if(info == null)
			return 0;
		return info.intForKey ("score", 0);
	}

	public int getDropCoin(int enemyType){
		Hashtable info = this.getDataInfo (enemyType);
		if(info == null)
			return 0;
		return info.intForKey ("dropCoin", 0);
	}
	
	/// <summary>
	/// Unlike the other getters, both fallbacks are 2f, so an unknown enemy still gets a nonzero
	/// height.
	/// </summary>
	public float getHeight(int enemyType){
		Hashtable info = this.getDataInfo (enemyType);
		if(info == null)
			return 2f;
		return info.floatForKey ("height", 2f);
	}

	/// <summary>
	/// valueForKey converts the cell to the enum type; an unknown enemyType returns melee without
	/// reading any cell.
	/// </summary>
	public Enemy.kAttackMode getAttackMode(int enemyType){
		Hashtable info = this.getDataInfo (enemyType);
		if (info == null)
			return Enemy.kAttackMode.melee;
		return info.valueForKey<Enemy.kAttackMode> ("attackMode", Enemy.kAttackMode.melee);
	}

	/// <summary>
	/// Same pattern, with walk as the fallback mode.
	/// </summary>
	public Enemy.kMoveMode getMoveMode(int enemyType){
		Hashtable info = this.getDataInfo (enemyType);
		if (info == null)
			return Enemy.kMoveMode.walk;
		return info.valueForKey<Enemy.kMoveMode> ("moveMode", Enemy.kMoveMode.walk);
	}
}
