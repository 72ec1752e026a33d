/// <summary>
/// Armor slot, from the classify column of the armor table. The value is the index into Player.armorSlots.
/// </summary>
public enum kArmorClassify
{
    helmet = 0,
    breastPlate = 1,
    cuish = 2,
    boot = 3
}
