/*
 * Archer variant of Tower: each time the base class calls fire, it spawns a new Arrow object at
 * firePoint, hands it the current target, the tower's damage, speed and gravity, loads its model
 * and launches it.
 */
using UnityEngine;

public class ArcherTower : Tower
{
    public float arrowSpeed;
    public float arrowGravity;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    protected override void fire()
    {
        var node = new GameObject("Arrow");
        node.transform.position = firePoint.position;
        Arrow arrow = node.AddComponent<Arrow>();
        arrow.overlord = gameObject;
        arrow.target = target;
        arrow.damage = damage;
        arrow.speed = arrowSpeed;
        arrow.g = arrowGravity;
        arrow.initModel(bulletModelName);
        arrow.shoot();
    }

}
