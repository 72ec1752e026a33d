/// <summary>
/// Match-making state of the player's team.
/// </summary>
public enum kMatchStatus
{
    ready = 0,
    matching = 1
}
