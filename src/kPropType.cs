/// <summary>
/// Kind of a prop, from the propType column of the prop table. 0 (other) is the value of a missing row.
/// </summary>
public enum kPropType
{
    other = 0,
    weapon = 1,
    helmet = 2,
    breastPlate = 3,
    cuish = 4,
    boot = 5,
    consumable = 6
}
