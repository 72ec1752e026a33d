/*
 * Base class for the opponent's behavior tree conditions, caching the OtherPlayer and
 * OtherPlayerAI components when the task awakes.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("OtherPlayerAI")]
public class OtherPlayerAI_BaseCondition : Conditional
{
    protected OtherPlayer player;
    protected OtherPlayerAI ai;
    public override void OnAwake()
    {
        player = GetComponent<OtherPlayer>();
        ai = GetComponent<OtherPlayerAI>();
    }
}
