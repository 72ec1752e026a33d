/*
 * Projects world positions onto a minimap texture every frame while the match is ongoing. It moves
 * the local player's pin and facing arrow, the other-player and ally pins, and the poison gas
 * circle. showOtherPlayers and showAllyPlayers create the pins as children of two container nodes
 * and name each pin with its player id. The per-frame loops read that name back to find the player
 * in the scene controller's player table. The scene size and the map texture size set the scale
 * used by every projection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using BehaviorDesigner.Runtime;

public class MiniMap : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; PoisonGas reaches the minimap through it.
    /// </summary>
    public static MiniMap current;

    public UITexture map;

    public GameObject myPin;

    // 毒气图标
    public UISprite gasSp;

    public Transform myFaceArrow;

    // 其他玩家的pin
    public GameObject otherPlayerNode;
    public GameObject otherPlayerPinPrefab;

    // 友方玩家的pin
    public GameObject allyPlayerNode;
    public GameObject allyPlayerPinPrefab;

    private MainSceneController ctrl;

    public float sceneSizeX = 320;
    public float sceneSizeZ = 320;

    protected void Awake()
    {
        current = this;
    }

    IEnumerator Start()
    {
        ctrl = MainSceneController.current;
        // 加载地图
        string mapTexturePath = string.Format("Atlas/Texture/MiniMap/UI_Map_{0}", ctrl.stageId);
        map.mainTexture = Resources.Load(mapTexturePath) as Texture2D;

        // 等游戏开始
        yield return new WaitUntil(() => kGameStatus.ongoing == ctrl.gameStatus);
    }

    void Update()
    {
        if (ctrl.gameStatus != kGameStatus.ongoing)
        {
            return;
        }

        updateMyPos();
        updateOtherPlayerPos();
        updateAllyPos();
        updateGas();
    }

    protected void OnDestroy()
    {
        current = null;
    }

    // 自己位置更新
    private void updateMyPos()
    {
        Character m = Character.current;
        if (null == m)
        {
            return;
        }

        myPin.transform.localPosition = getPosOnMap(m.transform);
        Vector3 pinAngle = Vector3.zero;
        // World yaw turns clockwise seen from above, while a UI z rotation turns counterclockwise,
        // so the angle is negated to keep the arrow pointing the way the character faces.
        pinAngle.z = -m.transform.eulerAngles.y;
        myFaceArrow.localEulerAngles = pinAngle;
    }

    // 其他玩家位置更新
    private void updateOtherPlayerPos()
    {
        for (int i = 0; i < otherPlayerNode.transform.childCount; i++)
        {
            Transform childPin = otherPlayerNode.transform.GetChild(i);
            // The pin's name must parse as an integer player id. Players missing from the table
            // leave their pin where it was.
            int playerId = Convert.ToInt32(childPin.name);
            if (ctrl.players.ContainsKey(playerId))
            {
                Player p = ctrl.players[playerId];
                childPin.transform.localPosition = getPosOnMap(p.transform);
            }
        }
    }

    // 队友位置更新
    private void updateAllyPos()
    {
        for (int i = 0; i < allyPlayerNode.transform.childCount; i++)
        {
            Transform childPin = allyPlayerNode.transform.GetChild(i);
            int playerId = Convert.ToInt32(childPin.name);
            if (ctrl.players.ContainsKey(playerId))
            {
                Player p = ctrl.players[playerId];
                childPin.transform.localPosition = getPosOnMap(p.transform);
            }
        }
    }

    // 其他玩家的pin
    public void showOtherPlayers(float duration)
    {
        foreach (KeyValuePair<int, Player> kv in ctrl.players)
        {
            int playerId = kv.Key;
            Player p = kv.Value;
            if(playerId != UserData.current.userId)
            {
                GameObject pin = GameObject.Instantiate(otherPlayerPinPrefab);
                pin.name = playerId.ToString();
                pin.SetActive(true);
                CommonUI.addChild(otherPlayerNode, pin);
                // These pins are destroyed after duration seconds, so other players show only for
                // a limited time, while ally pins stay.
                GameObject.Destroy(pin, duration);
            }
        }
    }

    // 队友的pin
    public void showAllyPlayers()
    {
        foreach (KeyValuePair<int, Player> kv in ctrl.players)
        {
            int playerId = kv.Key;
            Player p = kv.Value;
            // Team 0 is excluded, so players without a team never get ally pins, even when the
            // local character's team is also 0.
            if (playerId != UserData.current.userId && p.team == Character.current.team && p.team != 0)
            {
                GameObject pin = GameObject.Instantiate(allyPlayerPinPrefab);
                pin.name = playerId.ToString();
                pin.SetActive(true);
                CommonUI.addChild(allyPlayerNode, pin);
            }
        }
    }

    // 毒气开始
    public void showPoisonGas()
    {
        PoisonGas p = PoisonGas.current;
        gasSp.enabled = true;
        gasSp.transform.localPosition = getPosOnMap(p.transform);
    }

    // 毒气更新
    private void updateGas()
    {
        PoisonGas p = PoisonGas.current;
        gasSp.transform.localPosition = getPosOnMap(p.transform);
        // The sprite size is the gas circle's diameter in map pixels. With sceneSizeX 320,
        // safeDistance 173 and a 512-wide map, 173 / 160 * 512 gives 553.
        gasSp.width = Mathf.FloorToInt(p.safeDistance / (sceneSizeX * 0.5f) * map.width);
        gasSp.height = Mathf.FloorToInt(p.safeDistance / (sceneSizeZ * 0.5f) * map.height);
    }

    // 世界坐标转小地图上的坐标
    private Vector3 getPosOnMap(Transform trans)
    {
        Vector3 ret = Vector3.zero;

        // Divides by half the scene size and multiplies by half the texture size, and world Z
        // becomes map Y. With sceneSizeX 320 and a 512-wide map, world x 80 gives 80 / 160 * 256 =
        // 128.
        ret.x = trans.position.x / (sceneSizeX / 2.0f) * (map.width / 2.0f);
        ret.y = trans.position.z / (sceneSizeZ / 2.0f) * (map.height / 2.0f);

        return ret;
    }


}
