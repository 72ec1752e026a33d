/// <summary>
/// Kind of battle a match is made for. unknown is sent to the server as ranking.
/// </summary>
public enum kBattleType
{
    unknown = 0,
    ranking = 1,
    tournament = 2
}
