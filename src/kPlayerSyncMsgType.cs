/// <summary>
/// Kind of a PlayerSyncMsg, one per make*Msg method.
/// </summary>
public enum kPlayerSyncMsgType
{
    moveDir = 0,
    attack = 1,
    hurt = 2,
    equipWeapon = 3,
    equipArmor = 4,
    breakSupplyBox = 5,
    pickSupply = 6
}
