/// <summary>
/// Melee or ranged weapon, from the weaponType column of the weapon table.
/// </summary>
public enum kWeaponType
{
    melee = 1,
    range = 2
}
