/*
 * Fires bombs at the tower's current target. Each bomb is a new object configured from this
 * tower's settings.
 */
using UnityEngine;

public class BombTower : Tower {

	public float damageRange;

	public float bombJumpHeight;
	public float bombFlyTime;

	// Use this for initialization
	protected override void Start () {
		base.Start();
	}

	// Update is called once per frame
    protected override void Update()
    {
        base.Update();
	}

	/// <summary>
	/// The target's position is copied once at launch, so the bomb lands where the target stood and
	/// does not follow it.
	/// </summary>
	protected override void fire() {

        GameObject go = new GameObject("Bomb");
        go.transform.position = firePoint.position;
        Bomb b = go.AddComponent<Bomb>();

		b.overlord = gameObject;
		b.dstPos = target.transform.position;
		b.damage = damage;
		b.damageRange = damageRange;
		b.jumpHeight = bombJumpHeight;
		b.flyTime = bombFlyTime;
		b.initModel(bulletModelName);
		b.shoot();
	}
}
