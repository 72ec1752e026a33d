/*
 * Base class for the opponent's behavior tree actions. On OnAwake it caches the OtherPlayer and
 * OtherPlayerAI on the same object. It also provides a Raycast-based obstacle probe and a helper
 * that turns a direction away from the obstacle found.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("OtherPlayerAI")]
public class OtherPlayerAI_BaseAction : Action
{
    protected OtherPlayer player;
    protected OtherPlayerAI ai;

    public override void OnAwake()
    {
        player = GetComponent<OtherPlayer>();
        ai = GetComponent<OtherPlayerAI>();
    }

    protected Transform detectObstacle(Vector3 dir)
    {
        // The ray starts 0.3 units above the object's position and only tests the Environment
        // layer, out to 3 units.
        Ray ray = new Ray(transform.position + new Vector3(0, 0.3f, 0), dir);
        RaycastHit hit;
        var layerMask = 1 << LayerMask.NameToLayer("Environment");
        if (Physics.Raycast(ray, out hit, 3, layerMask))
        {
            return hit.collider.transform;
        }
        return null;
    }

    protected Vector3 adjustDirToAvoidObstacle(Vector3 dir, Transform obstacle, float avoidAngle)
    {
        Vector3 newDir = dir;
        if (null == obstacle)
        {
            return newDir;
        }
        // A positive dot product means the obstacle is to the right. Rotating by minus avoidAngle
        // about up then turns left, away from it. Example: obstacle on the right with angle 90
        // gives a direction 90 degrees to the left.
        if (Vector3.Dot(obstacle.position - transform.position, transform.right) > 0)
        {
            newDir = Quaternion.AngleAxis(-avoidAngle, transform.up) * dir;
        }
        else
        {
            newDir = Quaternion.AngleAxis(avoidAngle, transform.up) * dir;
        }
        return newDir;
    }
}
