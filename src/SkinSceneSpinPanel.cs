/*
 * Lets the player spin a ring of skin models by dragging, then snaps the ring to the nearest slot
 * and reports the selected skin. Every frame, each model is turned to face the camera
 * horizontally.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkinSceneSpinPanel : MonoBehaviour
{

    public SkinSceneController ctrl;
    public Transform skinNode;
    public SkinInfo selectedSkin;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < skinNode.childCount; i ++ )
        {
            Transform kid = skinNode.GetChild(i);
            // The camera's reversed forward, flattened to horizontal, keeps each model upright and
            // facing the viewer whatever the ring's rotation.
            Vector3 lookDir = -Camera.main.transform.forward;
            lookDir.y = 0;
            kid.transform.forward = lookDir;
        }
    }

    void OnDrag(Vector2 delta)
    {
        // Each pixel of horizontal drag turns the ring by 0.05 degrees about the vertical axis.
        skinNode.localRotation = Quaternion.Euler(0, -0.05f * delta.x, 0) * skinNode.localRotation;
    }

    void OnDragEnd()
    {
        StartCoroutine(dragEndTask());
    }

    IEnumerator dragEndTask()
    {
        int skinNum = UserData.current.skinList.Count;
        // The skin list must not be empty. With 4 skins, the step is 90 degrees.
        float angleStep = 360f / skinNum;

        // Disabling the collider blocks new drags while the snap runs.
        GetComponent<BoxCollider>().enabled = false;

        // eulerAngles.y lies between 0 and 360. At 350 with 4 skins, idx becomes round(3.89)=4,
        // the modulo selects skin 0 and ry is 360.
        int idx = Mathf.RoundToInt(skinNode.eulerAngles.y / angleStep);
        selectedSkin = UserData.current.skinList[idx % skinNum];
        float ry = idx * angleStep;

        Vector3 src = skinNode.eulerAngles;
        Vector3 dst = new Vector3(0, ry, 0);
        // The snap turns at 90 degrees per second, so moving from 350 to 360 takes about 0.11
        // seconds.
        float duration = Mathf.Abs(ry - skinNode.eulerAngles.y) / 90f;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            skinNode.eulerAngles = Vector3.Lerp(src, dst, elapsed / duration);
            elapsed += Time.deltaTime;
            yield return 0;
        }
        skinNode.eulerAngles = dst;

        GetComponent<BoxCollider>().enabled = true;

        // The detail panel is refreshed only after the ring has settled.
        ctrl.refreshSkinDetail(selectedSkin);
    }
}
