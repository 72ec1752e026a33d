/*
 * Weapon slot item in the inventory. It hides the count label for melee weapons and marks the
 * equipped one. A click or throw does not change local state; it queues a lockstep command with
 * the local user id and this slot index, so the change applies when the lockstep layer runs the
 * command.
 */
using UnityEngine;

public class WeaponItem : PropItem {

    [Header("WeaponItem")]
    public InventoryPanel panel;
    public UISprite equippingIcon;

    public int slotIdx;
	
    protected override void Awake()
    {
        base.Awake();
    }

	// Use this for initialization
	protected override void Start () {
	    base.Start();
	}
	
	// Update is called once per frame
	protected override void Update () {
	    base.Update();
	}

    public override void refresh()
    {
        base.refresh();

        // Melee weapons show no count, since the label is turned off for that type.
        if (CSVManager<WeaponManager>.sharedManager().getWeaponType(propInfo.propId) == (int)kWeaponType.melee)
            cntLabel.enabled = false;
        else
            cntLabel.enabled = true;

        equippingIcon.enabled = propInfo.equipping;
    }

    void OnClick()
    {
        // An empty slot, meaning no info or prop id 0, ignores clicks; canThrow applies the same
        // rule.
        if (propInfo == null || propInfo.propId == 0)
            return;

        var cmd = new LockStepCmd();
        cmd.playerId = UserData.current.userId;
        cmd.action = kLockStepAction.equipWeapon;
        // The target is the slot index, not the prop id, so slotIdx must match the slot the
        // command handler expects.
        cmd.targetId = slotIdx;

        LockStepController.current.addCmdToSendBuffer(cmd);
    }

    protected override bool canThrow()
    {
        if (propInfo == null || propInfo.propId == 0)
            return false;

        return true;
    }

    protected override void throwAway()
    {
        var cmd = new LockStepCmd();
        cmd.playerId = UserData.current.userId;
        cmd.action = kLockStepAction.throwWeapon;
        cmd.targetId = slotIdx;

        LockStepController.current.addCmdToSendBuffer(cmd);
    }

}
