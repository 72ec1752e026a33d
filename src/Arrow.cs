/*
 * Homing arrow that flies a ballistic arc from where it starts to a point one unit above its
 * target, then applies damage and removes itself. shoot starts a coroutine that each frame
 * recomputes the flight time from the straight-line distance and speed, and places the arrow on a
 * parabola that passes through both ends at that time. Fields must be set before shoot, as
 * ArcherTower does, and target must be non-null at that call.
 */
using UnityEngine;
using System.Collections;

public class Arrow : MonoBehaviour
{
    public GameObject model;
    public GameObject overlord;
    public Transform target;
    public Vector3 dstPos;

    public float speed;
    public int damage;
    public float g;//重力加速度

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Replaces any previous model with a fresh instance of the named effect prefab as a child; if
    /// the prefab is missing the arrow flies without a model.
    /// </summary>
    public void initModel(string modelName)
    {
        if (model != null)
        {
            Destroy(model);
        }

        var obj = CommonUI.loadPrefabFromAssetBundle("Effects", modelName);
        if(null == obj)
        {
            return;
        }

        model = Instantiate(obj);
        CommonUI.addChild(gameObject, model);
    }

    public void shoot()
    {
        dstPos = target.position + new Vector3(0, 1.0f, 0);
        StartCoroutine(doPersueTask());
    }

    IEnumerator doPersueTask()
    {
        Vector3 origin = transform.position;
        float t = 0;
        while (gameObject.activeSelf)
        {
            if (target != null)
            {
                // Following the target each frame bends the arc toward where it is now; if the
                // target is destroyed the last point is kept.
                dstPos = target.position + new Vector3(0, 1.0f, 0);
            }

            float distance = Vector3.Distance(dstPos, origin);
            float totalTime = distance / speed;
            if (t >= totalTime)
            {
                transform.position = dstPos;
                hitTarget();
                break;
            }
            else
            {
                //计算运动轨迹
                /*平抛运动的两个分运动：水平匀速直线运动和竖直下抛(上抛)运动
                 * 水平速度 vx = v0，水平位移 x = v0·t = v0·t
                 * 下落速度 vy = g·t, 下落距离 y = 1/2·g·t*t */

                //水平匀速
                Vector3 p = new Vector3(origin.x, dstPos.y, origin.z);
                Vector3 x_direction = dstPos - p;
                float x_whole_distance = x_direction.magnitude;//抛出水平距离                
                float y_whole_distance = dstPos.y - origin.y;//抛出垂直高度
                float v_x = x_whole_distance / totalTime;
                // Vertical launch speed chosen so the height is exactly dstPos.y at t = totalTime.
                // Example: horizontal 5, height 0, speed 10 (totalTime 0.5), g = -10 gives v_x 10
                // and v_y 2.5, peaking at 0.3125 at t 0.25 and back to 0 at t 0.5.
                float v_y = y_whole_distance / totalTime - 0.5f * g * totalTime;//斜上抛

                float cur_y = v_y * t + 0.5f * g * t * t;//垂直位移
                Vector3 cur = p + x_direction.normalized * v_x * t;//匀速
                cur.y = origin.y + cur_y; //匀加速

                Vector3 vx = x_direction.normalized * v_x;//水平方向速度
                float vy = v_y + g * t;//垂直方向速度=下抛速度+重力加速度对时间积分=v_y+gt
                Vector3 v = vx + new Vector3(0, vy, 0);
                transform.position = cur;
                // Facing the velocity keeps the arrow's nose tangent to the arc.
                transform.forward = v;
            }
            yield return 0;
            t += Time.deltaTime;
        }
    }

    void hitTarget()
    {
        playHitEffect();
        AudioPlayer.current.playSound("HitEnemy", volumnScale:0.3f);
        if (target != null)
        {
            Enemy e = target.GetComponentInParent<Enemy>();
            if (e != null)
            {
                e.hurtOnce(damage, false);
            }
        }
        GameObject.Destroy(gameObject);
    }

    void playHitEffect()
    {
        var obj = CommonUI.loadPrefabFromAssetBundle("Effects", "HitEnemyEffect");
        if (obj != null)
        {
            var fx = GameObject.Instantiate(obj);
            CommonUI.addChild(gameObject, fx);
            fx.transform.parent = null;
            Destroy(fx, 1.0f);
        }
    }
}
