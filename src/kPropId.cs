/// <summary>
/// Prop ids that the code names. The values are prop ids from the prop table:
/// currencies 1000xx, consumables 2200xx (the ear is 220005), empty armor slots 500000..530000.
/// </summary>
public enum kPropId
{
    coin = 100001,
    crystal = 100002,
    diamond = 100003,
    healPotion = 220001,
    bomb = 220002,
    shield = 220003,
    radar = 220004,
    speedPotion = 220006,
    emptyHelmet = 500000,
    emptyBreastPlate = 510000,
    emptyCuish = 520000,
    emptyBoot = 530000
}
