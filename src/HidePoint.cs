/*
 * Tracks which players stand inside this trigger volume and refreshes their render alpha as they
 * come and go. OnTriggerEnter and OnTriggerExit keep hiddenPlayers and each player's hidePoint in
 * step. When the local user, matched by UserData.current.userId, enters or leaves, every player
 * still in the list is refreshed as well, not only the one that moved. Entering also attaches a
 * short-lived effect and may open the hide-point guide.
 */
using UnityEngine;
using System.Collections.Generic;

public class HidePoint : MonoBehaviour
{
    /// <summary>
    /// Players currently inside the trigger. Entering appends and exiting removes one matching
    /// entry, so two enters without an exit leave the player listed twice.
    /// </summary>
    public List<Player> hiddenPlayers = new List<Player>();
    
    // Use this for initialization
    void Start ()
    {
        
    }
    
    // Update is called once per frame
    void Update ()
    {
        
    }

    protected void OnTriggerEnter(Collider other)
    {
        Player player = other.GetComponent<Player>();
        // Colliders without a Player component, such as scenery, are ignored on both enter and
        // exit.
        if (null == player)
        {
            return;
        }

        player.hidePoint = this;
        hiddenPlayers.Add(player);

        // The refresh loop runs after Add, so the entering local player is refreshed along with
        // everyone already hidden here.
        if (player.playerId == UserData.current.userId)
        {
            foreach (var item in hiddenPlayers)
            {
                item.updateRendererAlpha();
            }

            if(!Guider.current.isGuideCompleted(Guider.kGuideId.hidePoint))
            {
                Guider.current.showGuidePanel(Guider.kGuideId.hidePoint);
            }
        }
        else
        {
            player.updateRendererAlpha();
        }

        showHideEffect(player.gameObject);
    }

    protected void OnTriggerExit(Collider other)
    {
        Player player = other.GetComponent<Player>();
        if (null == player)
        {
            return;
        }

        player.hidePoint = null;
        hiddenPlayers.Remove(player);

        // The leaving player is refreshed after hidePoint is cleared and it is removed from the
        // list, so its alpha reflects being outside.
        player.updateRendererAlpha();
        if (player.playerId == UserData.current.userId)
        {
            foreach (var item in hiddenPlayers)
            {
                item.updateRendererAlpha();
            }
        }
    }

    private void showHideEffect(GameObject target)
    {
        Transform effect = target.transform.Find("HideEffect");
        // A child named HideEffect still exists for up to one second after the last entry, so
        // re-entering within that time adds no second effect and plays no sound.
        if(effect != null)
        {
            return;
        }

        GameObject prefab = CommonUI.loadPrefabFromAssetBundle("Effects", "EnterHidePointEffect");
        GameObject newObj = GameObject.Instantiate(prefab);
        newObj.name = "HideEffect";
        CommonUI.addChild(target, newObj);
        GameObject.Destroy(newObj, 1f);

        //play sound
        if (CommonUI.isObjectInView(this.gameObject))
        {
            AudioPlayer.current.playSound("EnterHidePoint", 0.3f);
        }
    }

    private void cancelHideEffect(GameObject target)
    {
        Transform effect = target.transform.Find("HideEffect");
        if(effect != null)
        {
            GameObject.Destroy(effect.gameObject);
        }
    }
}
