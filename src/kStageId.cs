/// <summary>
/// Stage ids with a fixed meaning. Other stage ids come from the stage table (night stages are above 12000).
/// </summary>
public enum kStageId
{
    coin = 10000,
    guide = 11000
}
