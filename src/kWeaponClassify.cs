/// <summary>
/// Weapon family, from the classify column of the weapon table. none (0) means no weapon, the bare fist.
/// </summary>
public enum kWeaponClassify
{
    none = 0,
    fist = 1,
    blade = 2,
    club = 3,
    pistol = 4,
    rifle = 5,
    rocket = 6
}
