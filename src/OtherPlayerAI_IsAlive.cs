/*
 * Behavior tree condition that succeeds while the opponent's hp is above zero and fails at zero or
 * below.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("OtherPlayerAI")]
public class OtherPlayerAI_IsAlive : OtherPlayerAI_BaseCondition
{
    public override TaskStatus OnUpdate()
    {
        if (player.hp > 0)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
