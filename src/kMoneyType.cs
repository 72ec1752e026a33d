/// <summary>
/// Currency of a price, read from the moneyType column of the skin and treasure tables.
/// The underlying type stays int, because TreasureManager unboxes the table int straight into it.
/// </summary>
public enum kMoneyType : int
{
    coin = 1,
    crystal = 2,
    diamond = 3
}
