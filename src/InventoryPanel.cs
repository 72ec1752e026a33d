/*
 * Fills and refreshes the inventory UI from Character.current's slot lists. The show methods bind
 * slot i of each list to the i-th child of consumableNode, armorNode or weaponNode, and the find
 * and refresh methods later search those same children by their bound PropInfo. refreshHeavyLabel
 * redraws the getHeavy value and pulses the label when the shown text changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryPanel : MonoBehaviour
{
    public Transform consumableNode;
    public Transform armorNode;
    public GameObject inventoryItemPrefab;
    public GameObject equipmentItemPrefab;
    public UILabel heavyLabel;
    public Transform weaponNode;

    protected void Awake()
    {
    }

    // Use this for initialization
    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update ()
    {
        
    }

    public void showInventoryList()
    {
        List<PropInfo> consumableSlots = Character.current.consumableSlots;
        // The node must have at least consumableSlots.Count children, or GetChild(i) throws. A
        // child without a ConsumableItem leaves that slot unbound, but the next slot still goes to
        // the next child.
        for(int i = 0; i < consumableSlots.Count; i++)
        {
            Transform consumableItem = this.consumableNode.GetChild(i);
            ConsumableItem comp = consumableItem.GetComponent<ConsumableItem>();
            if (comp != null)
            {
                comp.propInfo = consumableSlots[i];
                // slotIdx is the index into consumableSlots that propInfo came from, so child
                // position and slot index always match.
                comp.slotIdx = i;
                comp.refresh();
            }
        }
    }

    public void showArmorList()
    {
        List<PropInfo> armorList = Character.current.armorSlots;
        // Same child-per-slot binding as the consumable list, against armorNode and ArmorItem.
        for (int i = 0; i < armorList.Count; i++)
        {
            Transform armorItem = this.armorNode.GetChild(i);
            ArmorItem comp = armorItem.GetComponent<ArmorItem>();
            if(comp != null)
            {
                comp.propInfo = armorList[i];
                comp.slotIdx = i;
                comp.refresh();
            }
        }
    }

    public void showWeaponList()
    {
        List<PropInfo> weaponList = Character.current.weaponSlots;
        // Same child-per-slot binding again, against weaponNode and WeaponItem.
        for (int i = 0; i < weaponList.Count; i++)
        {
            Transform weaponItem = this.weaponNode.GetChild(i);
            WeaponItem comp = weaponItem.GetComponent<WeaponItem>();
            if (comp != null)
            {
                comp.propInfo = weaponList[i];
                comp.slotIdx = i;
                comp.refresh();
            }
        }
    }

    public void refreshConsumableItem(int propId)
    {
        ConsumableItem[] items = this.consumableNode.GetComponentsInChildren<ConsumableItem>();
        if (items == null)
        {
            return;
        }

        // Every match is refreshed, so two slots holding the same propId both redraw. Each item's
        // propInfo is read, so every item must have one bound by showInventoryList first.
        foreach (ConsumableItem item in items)
        {
            if(item.propInfo.propId == propId)
            {
                item.refresh();
            }
        }
    }

    public ConsumableItem findConsumableItem(PropInfo propInfo)
    {
        ConsumableItem[] items = this.consumableNode.GetComponentsInChildren<ConsumableItem>();
        if (items == null)
        {
            return null;
        }

        // The first child whose propInfo equals the argument wins. If no child matches, the method
        // returns null.
        foreach (ConsumableItem item in items)
        {
            if (item.propInfo.Equals(propInfo))
            {
                return item;
            }
        }

        return null;
    }

    public ArmorItem findArmorItem(PropInfo propInfo)
    {
        ArmorItem[] items = this.armorNode.GetComponentsInChildren <ArmorItem>();
        if (items == null)
        {
            return null;
        }

        foreach (ArmorItem item in items)
        {
            // Equals is called on the item's own propInfo, so an unbound item would throw rather
            // than be skipped.
            if (item.propInfo.Equals(propInfo))
            {
                return item;
            }
        }

        return null;
    }

    public WeaponItem findWeaponItem(PropInfo propInfo)
    {
        WeaponItem[] items = this.weaponNode.GetComponentsInChildren<WeaponItem>();
        if(items == null)
        {
            return null;
        }

        foreach(WeaponItem item in items)
        {
            if(item.propInfo.Equals(propInfo))
            {
                return item;
            }
        }

        return null;
    }

    public void refreshHeavyLabel()
    {
        // The old text is kept so the tween plays only on a change. For example, going from "12"
        // to "15" pulses the label, while redrawing "12" does not.
        string oldVal = this.heavyLabel.text;
        this.heavyLabel.text = Character.current.getHeavy().ToString();
        if(!oldVal.Equals(this.heavyLabel.text))
        {
            // The label must carry a TweenScale. ResetToBeginning before PlayForward restarts the
            // pulse from its start even if one is still playing.
            var tween = this.heavyLabel.GetComponent<TweenScale>();
            tween.enabled = true;
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }
}
