/*
 * A stage made of an id, an unlock flag, a high level and its challenge list. Name and prices come
 * from the StageManager table on each read. The constructor seeds challenges 1 to 3.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class StageInfo {
    public int stageId;
    public bool unlock;
    public int highLevel;

    //所有的测试
    public List<ChallengeInfo> challenges;
    public StageInfo(int stageId) {
        this.stageId = stageId;

        initChallenges();
    }

    public string stageName
    {
        get {
            return CSVManager<StageManager>.sharedManager().getName(stageId);
        }
    }

    public int unlockPrice
    {
        get {
            return CSVManager<StageManager>.sharedManager().getUnlockPrice(stageId);
        }
    }

    public int unlockRmb
    {
        get {
            return CSVManager<StageManager>.sharedManager().getUnlockRmb(stageId);
        }
    }

    void initChallenges() {
        challenges = new List<ChallengeInfo> (){  
            new ChallengeInfo(1),
            new ChallengeInfo(2), 
            new ChallengeInfo(3)
        };
    }

    /// <summary>
    /// Re-seeds the list if it is null. A missing id is created and appended, so later calls return
    /// the same object. Asking for 5 on a fresh stage makes the list four long.
    /// </summary>
    public ChallengeInfo getChallengeInfo(int challengeId) {
        if (challenges==null) {
            initChallenges();
        }
        var ret = challenges.Find((ChallengeInfo info) => {
            return info.challengeId == challengeId;
        });

        if (ret == null) {
            ret = new ChallengeInfo(challengeId);
            challenges.Add(ret);
        }


        return ret;
    }
}
