/*
 * Base weapon component holding the WeaponInfo and the owning Player. Awake finds an optional
 * FireEffect child. showAttackEffect switches that child off and on so its enable logic runs again
 * on every attack.
 */
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public WeaponInfo info;
    public Player owner;
    public Transform attackEffect;

    virtual protected void Awake()
    {
        this.attackEffect = this.transform.Find("FireEffect");
    }

    virtual protected void Start()
    {
    }

    virtual protected void Update()
    {
    }

    public void showAttackEffect()
    {
        if (null != this.attackEffect)
        {
            this.attackEffect.gameObject.SetActive(false);
            this.attackEffect.gameObject.SetActive(true);
        }
    }

    public bool isRangeWeapon()
    {
        return kWeaponType.range == this.info.weaponType;
    }
}
