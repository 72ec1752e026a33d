/// <summary>
/// Action of one lock-step command. Its value is written as the first byte of the command blob
/// (LockStepCmd.makeBytes), so every client and the server must agree on it and it must stay below 256.
/// </summary>
public enum kLockStepAction
{
    move = 0,
    attack = 1,
    hitBox = 2,
    hitPlayer = 3,
    pickSupply = 4,
    useInventory = 5,
    equipWeapon = 6,
    throwConsumable = 7,
    throwArmor = 8,
    throwWeapon = 9,
    hurtByGas = 10,
    exitGame = 11,
    faceDirection = 12,
    useSkill = 13,
    searchEar = 14,
    freeStyle = 15,
    showEmotion = 16
}
