using System.Collections;


/// <summary>
/// 武器管理器。
/// </summary>
public class WeaponManager : CSVManager<WeaponManager>
{
    protected override void initKey()
    {
        filePath = "Weapon";
        keyDataId = "weaponId";
    }


    /// <summary>
    /// 武器的攻击加成。
    /// </summary>
    /// <returns>The attack power.</returns>
    /// <param name="weaponId">Weapon identifier.</param>
    public float getAttackPower(int weaponId)
    {
		Hashtable info = getDataInfo (weaponId);
		if (info == null) {
			return 0f;
		}
		// A missing weapon or column gives no attack bonus.
		return info.floatForKey ("attackPower", 0f);
    }
	

    /// <summary>
    /// 武器的攻击频率加成。
    /// </summary>
    /// <returns>The attack interval.</returns>
    /// <param name="weaponId">Weapon identifier.</param>
    public float getAttackInterval(int weaponId)
    {
		Hashtable info = getDataInfo (weaponId);
		if (info == null) {
			// The defaults here are not all zero. Interval, bullet speed and bullet count default
			// to 1 and bullet range to 10, for a missing row and a missing column alike.
			return 1f;
		}
		return info.floatForKey ("attackInterval", 1f);
    }


    /// <summary>
    /// 武器的类型。
    /// '1'单手武器，'2'双手武器。
    /// </summary>
    /// <returns>The weapon type.</returns>
    /// <param name="weaponId">Weapon identifier.</param>
    public int getWeaponType(int weaponId)
    {
        Hashtable info = getDataInfo (weaponId);
        if (info == null) {
            return 0;
        }
        // 0 matches neither 1 (one-handed) nor 2 (two-handed), so an unknown weapon falls into no
        // type.
        return info.intForKey ("weaponType", 0);
    }


    /// <summary>
    /// 武器的类别。
    /// '1'近战武器，'2'远程（弹射）武器。
    /// </summary>
    /// <returns>The classify.</returns>
    /// <param name="weaponId">Weapon identifier.</param>
    public int getClassify(int weaponId)
    {
        Hashtable info = getDataInfo (weaponId);
        if (info == null) {
            return 0;
        }
        // 0 matches neither 1 (melee) nor 2 (ranged), so an unknown weapon falls into no class.
        return info.intForKey ("classify", 0);
    }


    /// <summary>
    /// 远程武器的子弹id。
    /// </summary>
    /// <returns>The bullet identifier.</returns>
    /// <param name="weaponId">Weapon identifier.</param>
    public string getBulletId(int weaponId)
    {
        Hashtable info = getDataInfo (weaponId);
        if (info == null) {
            return string.Empty;
        }
        // The bullet id is a string key, empty when the weapon or column is missing.
        return info.strForKey ("bulletId", string.Empty);
    }


    /// <summary>
    /// 近战武器的子弹射程。
    /// </summary>
    /// <returns>The bullet range.</returns>
    /// <param name="weaponId">Weapon identifier.</param>
    public float getBulletRange(int weaponId)
    {
        Hashtable info = getDataInfo (weaponId);
        if (info == null) {
            return 10f;
        }
        return info.floatForKey ("bulletRange", 10f);
    }


    /// <summary>
    /// 子弹射行速度。
    /// </summary>
    /// <returns>The bullet speed.</returns>
    /// <param name="weaponId">Weapon identifier.</param>
    public float getBulletSpeed(int weaponId)
    {
        Hashtable info = getDataInfo (weaponId);
        if (info == null) {
            return 1f;
        }
        return info.floatForKey ("bulletSpeed", 1f);
    }


    /// <summary>
    /// 每次射出的子弹个数。
    /// </summary>
    /// <returns>The bullet number.</returns>
    /// <param name="weaponId">Weapon identifier.</param>
    public int getBulletNum(int weaponId)
    {
        Hashtable info = getDataInfo (weaponId);
        if (info == null) {
            return 1;
        }
        // The default is 1, but a row can still store 0 or a negative count.
        return info.intForKey ("bulletNum", 1);
    }


    /// <summary>
    /// 爆炸范围半径。
    /// </summary>
    /// <returns>The explode range.</returns>
    /// <param name="weaponId">Weapon identifier.</param>
    public float getExplodeRange(int weaponId)
    {
        Hashtable info = getDataInfo (weaponId);
        if (info == null) {
            return 0f;
        }
        // A missing weapon or column gives 0, meaning no explosion radius.
        return info.floatForKey ("explodeRange", 0f);
    }
}
