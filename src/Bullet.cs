/*
 * Straight-flying projectile that moves forward in fixed steps until it has covered range, and on
 * touching a trigger resolves a hit and removes itself. Only bullets whose owner carries the Me
 * tag apply damage, through Character.current.hitObj; other bullets only play effects and sound. A
 * positive explodeRange turns a hit into area damage around the impact point.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Player owner;
    public float attackPower;
    public float range;
    public float speed;
    public float totalDistance;
    public float explodeRange;//爆炸范围，为大于0时则做爆炸处理

    // Use this for initialization
    protected void Awake()
    {
    }

    void Start()
    {
        totalDistance = 0;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Moves along local z; e.g. speed 20 at a 0.02 s fixed step covers 0.4 per step, so a range of
    /// 10 is used up after 25 steps and the bullet is destroyed on the next.
    /// </summary>
    protected void FixedUpdate()
    {
        if (totalDistance < range)
        {
            float flyDist = speed * Time.fixedDeltaTime;
            transform.Translate(0, 0, flyDist);
            totalDistance += flyDist;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    protected void OnTriggerEnter(Collider other)
    {
        // A bullet whose owner is gone is dropped without any hit.
        if (null == owner)
        {
            Destroy(gameObject);
            return;
        }

        // Touching the shooter or any of its children is ignored and the bullet keeps flying.
        if (other.gameObject.Equals(owner.gameObject) || other.transform.IsChildOf(owner.transform))
            return;

        if ("Me" == owner.tag)
        {
            if (explodeRange > 0)
            {
                // Area damage: every player except the local character within explodeRange of the
                // bullet, and then every supply box in range, is hit with attackPower, whatever
                // collider was touched.
                for (var it = MainSceneController.current.players.Values.GetEnumerator(); it.MoveNext();)
                {
                    Player item = it.Current;
                    if (!item.Equals(Character.current)
                        && UnityEngine.Vector3.Distance(item.transform.position, transform.position) < explodeRange)
                    {
                        Character.current.hitObj(item.gameObject, 0, attackPower);
                    }
                }
                for (var it = MainSceneController.current.supplyBoxes.GetEnumerator(); it.MoveNext();)
                {
                    SupplyBox item = it.Current;
                    if (UnityEngine.Vector3.Distance(item.transform.position, transform.position) < explodeRange)
                    {
                        Character.current.hitObj(item.gameObject, 0, attackPower);
                    }
                }

                showExplodeEffect();
            }
            else
            {
                // A direct hit damages only the touched object; the effect is picked by its layer
                // name.
                Character.current.hitObj(other.gameObject, 0, attackPower);
                if ("Environment" == UnityEngine.LayerMask.LayerToName(other.gameObject.layer))
                {
                    showHitObstacleEffect();
                }
                else if ("Player" == UnityEngine.LayerMask.LayerToName(other.gameObject.layer))
                {
                    showHitPlayerEffect();
                }
            }
        }
        else
        {
            if (explodeRange > 0)
            {
                showExplodeEffect();
            }
            else if ("Environment" == UnityEngine.LayerMask.LayerToName(other.gameObject.layer))
            {
                showHitObstacleEffect();
            }
            else if ("Player" == UnityEngine.LayerMask.LayerToName(other.gameObject.layer))
            {
                showHitPlayerEffect();
            }
        }

        Destroy(gameObject);
    }

    void showHitObstacleEffect()
    {
        var obj = CommonUI.loadPrefabFromAssetBundle("Effects", "HitObstacleEffect");
        if(null == obj)
        {
            return;
        }
        var fx = GameObject.Instantiate(obj);
        fx.transform.position = transform.position;
        Destroy(fx, 0.5f);
    }


    void showExplodeEffect()
    {
        var obj = CommonUI.loadPrefabFromAssetBundle("Effects", "RocketExplodeEffect");
        if (null == obj)
        {
            return;
        }
        var fx = GameObject.Instantiate(obj);
        fx.transform.position = transform.position;
        Destroy(fx, 1.0f);

        // The explosion sound is played only when the bullet is on screen; the visual effect is
        // spawned regardless.
        if(CommonUI.isObjectInView(gameObject))
        {
            AudioPlayer.current.playSound("Explode", volumnScale: 0.3f);
        }
    }

    void showHitPlayerEffect()
    {
        if (CommonUI.isObjectInView(gameObject))
        {
            AudioPlayer.current.playSound("HitPlayer", volumnScale: 0.3f);
        }
    }
}
