/*
 * Behavior tree action that makes the opponent wander. On start it turns to a random heading,
 * plays the walk animation and picks a duration of 5 to 10 seconds. Each update it turns away from
 * Environment obstacles or sometimes adjusts its heading, sends a move message, and succeeds once
 * the duration has passed.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("OtherPlayerAI")]
public class OtherPlayerAI_Move : OtherPlayerAI_BaseAction
{
    float duration;
    float elapsed;

    public override void OnStart()
    {
        duration = Random.Range(5f, 10f);
        transform.Rotate(0f, Random.Range(0, 360), 0f);
        elapsed = 0f;
        player.model.walk();
    }

    public override TaskStatus OnUpdate()
    {
        //遇到障碍，旋转方向
        var obstacle = detectObstacle(transform.forward);
        if (null != obstacle)
        {
            // Turns away from the obstacle by a random whole angle from 45 to 179 degrees.
            transform.forward = adjustDirToAvoidObstacle(transform.forward, obstacle, Random.Range(45, 180));
        }
        else
        {
            // A 20% chance each frame of a small turn from -30 to 29 degrees, since the integer
            // Random.Range excludes its upper bound.
            if (Random.value < 0.2f)
            {
                transform.Rotate(0f, Random.Range(-30, 30), 0f);
            }
        }
        ai.moveDir(transform.forward);
        elapsed += Time.deltaTime;
        if (elapsed >= duration)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Running;
    }

    public override void OnEnd()
    {
    }
}
