/*
 * Lists the local player's teammates who are present in the scene as panel items. Whenever no
 * target is locked, it picks the first listed teammate with hp above zero and points the
 * god-vision camera at them.
 */
using UnityEngine;

public class ObserverPanel : MonoBehaviour
{
    public UIGrid container;

    public GameObject itemPrefab;

    public Player target;

    void Start()
    {
        showTeammates();
    }
    void Update()
    {
        autoObserve();
    }

    private void showTeammates()
    {
        // The template is enabled while it is cloned so each copy starts active, then disabled
        // again so only the copies show. Reposition then lays out the grid.
        itemPrefab.SetActive(true);
        for (int i = 0; i < UserData.current.team.teammates.Count; i++)
        {
            int playerId = UserData.current.team.teammates[i];
            Player p = null;
            MainSceneController.current.players.TryGetValue(playerId, out p);
            if (p != null)
            {
                var playerNode = NGUITools.AddChild(container.gameObject, itemPrefab);
                var item = playerNode.GetComponent<ObserverPanelPlayerItem>();
                if (item != null)
                {
                    item.player = p;
                    item.panel = this;
                    item.info = p.playerInfo;
                    item.refresh();
                }
            }
        }
        itemPrefab.SetActive(false);
        container.Reposition();
    }
    private void autoObserve()
    {
        // 没有锁定target的情况下自动选择一个target观察
        if (null == target)
        {
            ObserverPanelPlayerItem[] observeItems = container.GetComponentsInChildren<ObserverPanelPlayerItem>();
            if (observeItems != null)
            {
                foreach (ObserverPanelPlayerItem item in observeItems)
                {
                    // Items are checked in child order, and the loop stops at the first live
                    // player. Once a target is set, this method leaves it alone.
                    if (item.player.hp > 0)
                    {
                        target = item.player;
                        MainSceneController.current.godVisionCamera.target = target.transform;
                        break;
                    }
                }
            }
        }
    }
}
