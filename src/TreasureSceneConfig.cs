using System.Collections.Generic;

/// <summary>
/// The opened treasure passed to TreasureScene through Director before it loads: which box, and
/// the coins and runes it gave.
/// </summary>
public class TreasureSceneConfig
{
    public int treasureId;
    public int coin;
    public List<int> runes = new List<int>();

    public void clear()
    {
        treasureId = 0;
        coin = 0;
        runes.Clear();
    }
}
