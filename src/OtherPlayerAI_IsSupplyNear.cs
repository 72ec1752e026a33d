/*
 * Behavior tree condition that points the AI's target at something to collect within detectRange.
 * Loose supplies under the main scene's supply node are checked first, skipping ones thrown by a
 * player and ones canPickSupply rejects. If none qualifies, the first active supply box in range
 * is chosen. The first match in child or list order wins, not the nearest.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("OtherPlayerAI")]
public class OtherPlayerAI_IsSupplyNear : OtherPlayerAI_BaseCondition
{
    /// <summary>
    /// 探测补给的范围
    /// </summary>
    public float detectRange;

    public override void OnStart()
    {
        base.OnStart();
        // Reset to 5 on every start, which overrides any value set on the task.
        detectRange = 5f;
    }

    public override TaskStatus OnUpdate()
    {
        var supplies = MainSceneController.current.supplyNode.GetComponentsInChildren<Supply>();
        foreach (var supply in supplies)
        {
            if (Vector3.Distance(transform.position, supply.transform.position) < detectRange)
            {
                //判断本玩家是否可以拾取
                if (supply.thrownByPlayer)
                {
                    // Supplies thrown by a player are never targeted.
                    continue;
                }
                if (!canPickSupply(supply))
                {
                    continue;
                }
                ai.target = supply.transform;
                return TaskStatus.Success;
            }
        }

        foreach (var supplyBox in MainSceneController.current.supplyBoxes)
        {
            // Inactive supply boxes are skipped.
            if (!supplyBox.gameObject.active)
            {
                continue;
            }
            if (Vector3.Distance(transform.position, supplyBox.transform.position) < detectRange)
            {
                ai.target = supplyBox.transform;
                return TaskStatus.Success;
            }
        }

        return TaskStatus.Failure;
    }

    public override void OnEnd()
    {
    }

    /// <summary>
    /// Mirrors the pickup rules ahead of time. Weapon and other types need a slot from
    /// findPickableConsumableSlot, and each armor type needs the matching piece on the player to be
    /// null. Every type not listed, including consumable, counts as not pickable.
    /// </summary>
    bool canPickSupply(Supply supply)
    {
        var res = true;
        switch (supply.info.propType)
        {
            case kPropType.other:
            case kPropType.weapon:
                {
                    PropInfo emptySlot = null;
                    int slotIndex = player.findPickableConsumableSlot(supply.info, out emptySlot);
                    if (null == emptySlot)
                    {
                        res = false;
                    }
                    break;
                }
            case kPropType.helmet:
                {
                    if (null != player.helmet)
                    {
                        res = false;
                    }
                    break;
                }
            case kPropType.breastPlate:
                {
                    if (null != player.breastPlate)
                    {
                        res = false;
                    }
                    break;
                }
            case kPropType.cuish:
                {
                    if (null != player.cuish)
                    {
                        res = false;
                    }
                    break;
                }
            case kPropType.boot:
                {
                    if (null != player.boot)
                    {
                        res = false;
                    }
                    break;
                }
            default:
                {
                    res = false;
                    break;
                }
        }
        return res;
    }
}
