/*
 * A weapon made of an id alone. Combat and bullet values come from the WeaponManager table on
 * every access, and weaponType and classify cast table numbers to their enums. iconName reads
 * PropManager with the same id, so each weapon id must also exist as a prop row. Nothing is
 * cached, and only weaponId is serialized.
 */
using UnityEngine;

/*
 * 武器对象类
 */
[System.Serializable]
public class WeaponInfo
{
    public int weaponId;
    public WeaponInfo(int weaponId)
    {
        this.weaponId = weaponId;
    }

    public float attackPower
    {
        get {
            return CSVManager<WeaponManager>.sharedManager().getAttackPower(weaponId);
        }
    }

    public float attackInterval 
    {
        get {
            return CSVManager<WeaponManager>.sharedManager().getAttackInterval(weaponId);
        }
    }

    public kWeaponType weaponType
    {
        get {
            return (kWeaponType)CSVManager<WeaponManager>.sharedManager().getWeaponType(weaponId);
        }
    }

    public kWeaponClassify classify
    {
        get {
            return (kWeaponClassify)CSVManager<WeaponManager>.sharedManager().getClassify(weaponId);
        }
    }

    public string bulletId
    {
        get
        {
            return CSVManager<WeaponManager>.sharedManager().getBulletId(weaponId);
        }
    }

    public float bulletRange
    {
        get
        {
            return CSVManager<WeaponManager>.sharedManager().getBulletRange(weaponId);
        }
    }

    public float bulletSpeed
    {
        get
        {
            return CSVManager<WeaponManager>.sharedManager().getBulletSpeed(weaponId);
        }
    }

    public int bulletNum
    {
        get
        {
            return CSVManager<WeaponManager>.sharedManager().getBulletNum(weaponId);
        }
    }

    public float explodeRange
    {
        get
        {
            return CSVManager<WeaponManager>.sharedManager().getExplodeRange(weaponId);
        }
    }

    public string iconName
    {
        get
        {
            return CSVManager<PropManager>.sharedManager().getIconName(weaponId);
        }
    }
}
