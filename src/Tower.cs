/*
 * Runs a turret loop. It first makes sure a fire point exists. Then, every frame, it checks that
 * its target is a living enemy it can see and reach, turns toward it, and when nearly facing it
 * calls fire and waits out the cooldown. Otherwise it asks findTarget for a new target. fire is
 * virtual and empty here.
 */
using FoW;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tower : MonoBehaviour
{
    public Transform target;

    public Transform firePoint;

    // 子弹对应的模型
    public string bulletModelName;

    public int damage;

    // 射程
    public float range;

    // 冷却时间
    public float interval;

    public bool cding;

    protected virtual void Start()
    {
        initBulletOrigin();
        StartCoroutine(doTowerTask());
    }

    protected virtual void Update()
    {
    }

    private void initBulletOrigin()
    {
        firePoint = transform.Find("FirePoint");
        if (null == firePoint)
        {
            GameObject node = new GameObject("FirePoint");
            CommonUI.addChild(gameObject, node);
            firePoint = node.transform;
            // A created fire point sits one unit above the tower's local origin.
            firePoint.localPosition = new Vector3(0, 1, 0);
        }
    }

    protected virtual IEnumerator doTowerTask()
    {
        while (true)
        {
            yield return new WaitWhile(() => { return cding; });

            if (target != null)
            {
                Enemy e = target.GetComponentInParent<Enemy>();
                if (e != null && e.hp > 0 && canSeeEnemy(e) && isEnemyInRange(e))
                {
                    Vector3 dir = getFireDirction(e);
                    dir.y = 0;
                    // Turning is capped at 360 degrees per second on the horizontal plane. At 60
                    // fps that is 6 degrees a frame, so a target 90 degrees off is inside the
                    // 30-degree firing cone after 10 frames.
                    float rotateStep = 360 * Mathf.Deg2Rad * Time.deltaTime;
                    transform.forward = Vector3.RotateTowards(transform.forward, dir, rotateStep, 0);

                    if (Vector3.Angle(transform.forward, dir) <= 30)
                    {
                        fire();
                        cding = true;
                        yield return new WaitForSeconds(interval);
                        cding = false;
                    }    
                }
                else
                {
                    target = findTarget();
                }
            }
            else
            {
                target = findTarget();
            }

            yield return 0;
        }
    }

    protected virtual void fire()
    {

    }

    protected bool isEnemyInRange(Enemy enemy)
    {
        float distance = Vector3.Distance(enemy.transform.position, transform.position);
        // Measured from the tower's root, not the fire point, and inclusive of range.
        return distance <= range;
    }
    
    protected bool canSeeEnemy(Enemy enemy)
    {
        Vector3 dir = getFireDirction(enemy);
        Ray r = new Ray(firePoint.position, dir);
        RaycastHit hitInfo;
        int maskNum = (1 << LayerMask.NameToLayer("Enemy")) | 1 << LayerMask.NameToLayer("Environment");
        if (Physics.Raycast(r, out hitInfo, float.PositiveInfinity, maskNum))
        {
            // Only a first hit on the enemy's own hierarchy counts; an environment hit first means
            // the view is blocked.
            if (hitInfo.collider.transform.IsChildOf(enemy.transform))
            {
                return true;
            }
        }
        return false;
    }

    protected Transform findTarget()
    {
        Transform result = null;
        float curMinDis = range;
        var sceneCtrl = MainSceneController.current;
        return result;
    }

    protected Vector3 getFireDirction(Enemy enemy)
    {
        // Aims at the enemy's mid-height. An enemy at (10, 0, 0) with height 2 and a fire point at
        // (0, 1, 0) gives (10, 0, 0).
        Vector3 dir = (enemy.transform.position -  firePoint.position + new Vector3(0, enemy.height / 2, 0));
        return dir;
    }
}
