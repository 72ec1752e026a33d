/*
 * Behavior tree condition that sets the AI's target to the nearest player within detectRange and
 * succeeds if a target results. The local Character is checked first, then every OtherPlayer under
 * the main scene's player node except this one. Each candidate replaces the current pick only if
 * it is strictly closer.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("OtherPlayerAI")]
public class OtherPlayerAI_IsPlayerNear : OtherPlayerAI_BaseCondition
{
    public float detectRange;

    public override void OnStart()
    {
        base.OnStart();
        // Reset to 10 on every start, which overrides any value set on the task.
        detectRange = 10f;
    }

    public override TaskStatus OnUpdate()
    {
        //如果已经发现了目标，在范围之内，就不继续寻找
        if (ai.target != null)
        {
            // A known player target keeps priority while it stays inside range, even if another player
            // is closer; a supply target is dropped.
            if (ai.target.GetComponent<Player>() != null && Vector3.Distance(transform.position, ai.target.position) < detectRange)
            {
                return TaskStatus.Success;
            }
            else
            {
                ai.target = null;
            }
        }
        //找出范围之内的角色是谁
        float range = 0f;
        // minRange starts at detectRange, so only players inside range can be chosen. Example:
        // Character at 8 and another player at 6 gives the other player; on a tie the earlier
        // candidate stays.
        float minRange = detectRange;
        range = Vector3.Distance(transform.position, Character.current.transform.position);
        if (range < detectRange)
        {
            ai.target = Character.current.transform;
            minRange = range;
        }
        var controller = MainSceneController.current;
        OtherPlayer[] otherPlayers = controller.playerNode.GetComponentsInChildren<OtherPlayer>();
        if (otherPlayers != null)
        {
            foreach (var otherPlayer in otherPlayers)
            {
                // Skips the opponent running this task.
                if (otherPlayer.Equals(player))
                {
                    continue;
                }
                range = Vector3.Distance(transform.position, otherPlayer.transform.position);
                if (range < minRange)
                {
                    ai.target = otherPlayer.transform;
                    minRange = range;
                }
            }
        }
        if (ai.target != null)
        {
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }

    public override void OnEnd()
    {
    }
}
