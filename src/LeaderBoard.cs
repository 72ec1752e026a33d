/*
 * Holds the static reference to the open leaderboard and turns on its trophy panel when it starts.
 */
using UnityEngine;

public class LeaderBoard : MonoBehaviour {

    public static LeaderBoard current;

    public TrophyPanel trophyPanel;

    protected void Awake()
    {
        current = this;
    }

    void Start () 
    {
        trophyPanel.gameObject.SetActive(true);
    }
	
    void Update () {
	
	}

    protected void OnDestroy()
    {
        current = null;
    }

}
