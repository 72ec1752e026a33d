/// <summary>
/// State of the battle in the main scene.
/// </summary>
public enum kGameStatus
{
    ready = 0,
    ongoing = 1,
    win = 2,
    lose = 3
}
