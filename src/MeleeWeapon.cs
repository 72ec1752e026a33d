/*
 * Deals damage on trigger contact while its owner, tagged "Me", is attacking. The owner's own
 * collider is skipped, and power is the sum of the weapon, melee and general bonuses.
 */
using UnityEngine;

public class MeleeWeapon : Weapon
{
    protected void OnTriggerEnter(Collider other)
    {
        if (null == this.owner)
        {
            return;
        }
        if (this.owner.gameObject.Equals(other.gameObject))
        {
            return;
        }
        if (this.owner.attacking && "Me" == this.owner.tag)
        {
            float attackPower = this.info.attackPower + this.owner.getMeleeAp() + this.owner.getGeneralAp();
            Character.current.hitObj(other.gameObject, attackPower, 0f);
        }
    }
}
