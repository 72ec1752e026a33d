/// <summary>
/// The three challenges of a stage (StageInfo.initChallenges).
/// </summary>
public enum kChallengeId
{
    first = 1,
    second = 2,
    third = 3
}
