/// <summary>
/// Weapon family, from the classify column of the weapon table. none (0) means no weapon, the bare fist:
/// hasWeapon reads it as none and the model's attack as fist, so the two are one value.
/// </summary>
public enum kWeaponClassify
{
    none = 0,
    fist = none,
    blade = 2,
    club = 3,
    pistol = 4,
    rifle = 5,
    rocket = 6
}
