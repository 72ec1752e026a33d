/*
 * Holds a challenge id and its completion level. The description is always empty.
 */
using UnityEngine;
using LitJson;

[System.Serializable]
public class ChallengeInfo {
    public int challengeId;
    public int completeLv;

    public ChallengeInfo(int challengeId) {
        this.challengeId = challengeId;
    }

    public string description
    {
        get {
            return string.Empty;
        }
    }
}
