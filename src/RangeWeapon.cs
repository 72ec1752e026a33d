/*
 * Ranged weapon. fire spawns bulletNum bullets in a fan. Each bullet is a bundle prefab placed at
 * the owner's fire point, aimed along the owner's facing and turned by its fan angle, then given a
 * Bullet component with power from the weapon info plus the owner's range and general bonuses, and
 * flight settings from the info.
 */
using UnityEngine;

public class RangeWeapon : Weapon
{
    protected override void Awake()
    {
        base.Awake();
    }

    public void fire()
    {
        // Yaw offsets in degrees, filled centre first and then alternating sides: 3 bullets fire
        // at 0, -30 and 30. The table has five entries, so bulletNum can be at most 5.
        float[] rotateyList = new float[] { 0, -30, 30, -60, 60 };
        for (int i = 0; i < this.info.bulletNum; i++)
        {
            this.createBullet(rotateyList[i]);
        }
    }

    private void createBullet(float rotate)
    {
        if (null == this.owner)
        {
            return;
        }
        string bulletAssetName = string.Format("{0}", this.info.bulletId);
        GameObject bullet = CommonUI.loadPrefabFromAssetBundle("Bullet", bulletAssetName);
        if (null == bullet)
        {
            return;
        }

        GameObject bulletM = GameObject.Instantiate(bullet);
        bulletM.transform.position = this.owner.model.firePoint.position;
        bulletM.transform.forward = this.owner.transform.forward;
        // The turn is applied around the local Y axis after aiming along the owner's forward.
        bulletM.transform.Rotate(0, rotate, 0);
        Bullet bulletS = bulletM.AddComponent<Bullet>();
        bulletS.owner = this.owner;
        bulletS.attackPower = this.info.attackPower + this.owner.getRangeAp() + this.owner.getGeneralAp();
        bulletS.range = this.info.bulletRange;
        bulletS.speed = this.info.bulletSpeed;
        bulletS.explodeRange = this.info.explodeRange;
    }
}
