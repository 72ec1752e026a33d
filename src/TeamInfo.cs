/*
 * Holds a team's leader and teammate ids, replaced together by refresh.
 */
using System.Collections.Generic;
using LitJson;

[System.Serializable]
public class TeamInfo  {

    public int leader;
    public List<int> teammates = new List<int>();

    public TeamInfo() {
    }

    public void refresh(int leader, List<int> teammates) {
        this.leader = leader;
        this.teammates.Clear();
        if (teammates!=null) {
            this.teammates.AddRange(teammates);
            // Removes only the first occurrence of the current user's id. A null list leaves the
            // team with no teammates.
            this.teammates.Remove(UserData.current.userId);
        }
    }
  
}
