/*
 * Equipped-armor slot entry: it refuses to discard empty or placeholder slots, and a discard is
 * sent as a throwArmor lockstep command carrying slotIdx rather than changing the inventory
 * directly.
 */
using UnityEngine;

public class ArmorItem : PropItem
{
    [Header("ArmorItem")]
    public InventoryPanel panel;

    public int slotIdx;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void refresh()
    {
        base.refresh();
    }

    protected override bool canThrow()
    {
        if (propInfo == null || propInfo.propId == 0)
            return false;

        // The empty-slot placeholder ids stand for an unfilled armor slot, so there is nothing to
        // throw.
        switch ((kPropId)propInfo.propId)
        {
            case kPropId.emptyHelmet:
            case kPropId.emptyBreastPlate:
            case kPropId.emptyCuish:
            case kPropId.emptyBoot:
                return false;
            default:
                break;
        }
        return true;
    }

    protected override void throwAway()
    {
        LockStepCmd cmd = new LockStepCmd();
        cmd.playerId = UserData.current.userId;
        cmd.action = kLockStepAction.throwArmor;
        cmd.targetId = slotIdx;
        LockStepController.current.addCmdToSendBuffer(cmd);
    }
}
