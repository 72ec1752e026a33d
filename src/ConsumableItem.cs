/*
 * Shows a consumable inventory slot with a cooldown mask that fills to 1 on use and falls to 0
 * over the prop's useInterval. Clicking queues a useInventory command for the slot and stores the
 * use time in Character.current.intervalDict, keyed by prop id, so every slot holding the same
 * prop shares one cooldown.
 */
using UnityEngine;

public class ConsumableItem : PropItem {
	[Header("ConsumableItem")]
    public InventoryPanel panel;
	public UISprite cdMask;
	public int slotIdx;
	
	protected override void Awake () {
		base.Awake();
	}
	
	protected override void Start () {
		base.Start();
	}
	
	protected override void Update () {
		base.Update();
		
		if(cdMask.fillAmount > 0){
			// With a 5 s interval the mask drops 0.2 per second.
			cdMask.fillAmount -= Time.deltaTime / propInfo.useInterval;
		}
	}
	
	public override void refresh() {
		base.refresh();
		
		if(propInfo.propId > 0){
			float last;
			// An item never used has no entry and no cooldown.
			bool used = Character.current.intervalDict.TryGetValue(propInfo.propId, out last);
			float elapsed = Time.time - last;
			if(used && elapsed < propInfo.useInterval){
				// Last used 2 s ago with a 5 s interval gives a fill of 0.6.
				cdMask.fillAmount = 1 - elapsed / propInfo.useInterval;
			} else {
				cdMask.fillAmount = 0;
			}
		} else {
			cdMask.fillAmount = 0;
		}
	}
	
	void OnClick() {
		if(null == propInfo || propInfo.propId == 0) {
			return;
		}
		
		// Any remaining fill means the cooldown is still running, so the click is ignored.
		if(cdMask.fillAmount > 0){
			return;
		}
		
		LockStepCmd cmd = new LockStepCmd();
		cmd.playerId = UserData.current.userId;
		cmd.action = kLockStepAction.useInventory;
		cmd.targetId = slotIdx;
		
		bool added = LockStepController.current.addCmdToSendBuffer(cmd);
		if(added){
			Character.current.intervalDict[propInfo.propId] = Time.time;
			
			//refresh all same item
			ConsumableItem[] items = gameObject.transform.parent.GetComponentsInChildren<ConsumableItem>();
			if(null != items){
				foreach(var item in items){
					if(item.propInfo.propId == propInfo.propId){
						item.cdMask.fillAmount = 1;
					}
				}
			}
		}
	}
	
	protected override bool canThrow() {
		if(null == propInfo || propInfo.propId == 0) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// canThrow allows this only for a non-empty slot.
	/// </summary>
	protected override void throwAway() {
		LockStepCmd cmd = new LockStepCmd();
		cmd.playerId = UserData.current.userId;
		cmd.action = kLockStepAction.throwConsumable;
		cmd.targetId = slotIdx;
		
		LockStepController.current.addCmdToSendBuffer(cmd);
	}
}
