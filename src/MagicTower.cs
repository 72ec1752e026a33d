/*
 * Fires orbs at the current target, using fixed stats for damage, range, fire interval and orb
 * speed.
 */
using UnityEngine;

public class MagicTower : Tower {

	public float orbSpeed;

	// Use this for initialization
	protected override void Start () {
		// These assignments run before base.Start and replace any values set in the inspector.
		damage = 200;
		range = 10f;
		interval = 1f;
		orbSpeed = 10f;
		base.Start();
	}

	// Update is called once per frame
    protected override void Update()
    {
        base.Update();
	}

	protected override void fire() {
        GameObject go = new GameObject("Orb");
        go.transform.position = firePoint.position;
        Orb o = go.AddComponent<Orb>();

		o.overlord = gameObject;
		// The orb receives the target object itself, unlike the bomb tower, which passes only a
		// position.
		o.target = target;
		o.damage = damage;
		o.speed = orbSpeed;
		o.initModel(bulletModelName);
		o.shoot();
	}
}
