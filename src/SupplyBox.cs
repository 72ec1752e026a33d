/*
 * Represents a breakable box. When broken, it shows a hit effect and spawns a Supply at the same
 * spot carrying its prop info and a fresh uid. It then leaves the scene controller's box list,
 * hides itself, and plays a sound only if it is in view.
 */
using System.Collections.Generic;
using UnityEngine;

public class SupplyBox : MonoBehaviour
{
    public int uid;

    public PropInfo propInfo;

    protected void Awake()
    {
        gameObject.tag =  "SupplyBox";
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void broken()
    {
        showBrokenEffect();
        createSupply();
        MainSceneController.current.supplyBoxes.Remove(this);
        this.gameObject.SetActive(false);

        // 播放声音
        if (CommonUI.isObjectInView(gameObject))
        {
            AudioPlayer.current.playSound("BreakSupplyBox", 0.3f);
        }
    }

    private void createSupply()
    {
        GameObject prefab = Resources.Load("Prefab/Supply") as GameObject;
        GameObject supply = GameObject.Instantiate(prefab);
        CommonUI.addChild(MainSceneController.current.supplyNode, supply);
        // The world position is set after parenting, so the item lands on the box whatever
        // transform the supply node has.
        supply.transform.position = transform.position;

        Supply s = supply.GetComponent<Supply>();
        s.uid = ++Supply.spawnId;
        s.info = propInfo;
    }

    private void showBrokenEffect()
    {
        GameObject prefab = CommonUI.loadPrefabFromAssetBundle("Effects", "HitBoxEffect");
        if (null == prefab)
        {
            return;
        }

        GameObject efx = GameObject.Instantiate(prefab);
        efx.transform.position = transform.position;
        efx.transform.rotation = transform.rotation;
        GameObject.Destroy(efx, 2.0f);
    }
}
