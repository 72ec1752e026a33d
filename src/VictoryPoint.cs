/*
 * Exit marker that controls a door found by the "Door" tag and an off-screen indicator with an
 * exit icon. Opening plays the door's Open animation, shows its first child and enables the
 * indicator; closing reverses all three, and reset also clears canWin. startTask runs a coroutine
 * that waits frame by frame while the game status is ongoing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VictoryPoint : MonoBehaviour
{
    const float winRange = 3;

    [SerializeField] GameObject door;
    UIEdgeOfScreen edgeOfScreen;

    public bool canWin;

    protected void Awake()
    {
        // Overwrites any door assigned in the inspector with the first object tagged Door.
        door = GameObject.FindGameObjectWithTag("Door");
        edgeOfScreen = NGUITools.AddMissingComponent<UIEdgeOfScreen>(gameObject);
        edgeOfScreen.iconName = "UI_IconExit";
        // Starts hidden; only openDoor turns it on.
        edgeOfScreen.enabled = false;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    private IEnumerator doTask()
    {
        var ctrl = MainSceneController.current;

        while(ctrl.gameStatus == kGameStatus.ongoing)
            yield return 0;
    }

    private void openDoor()
    {
        door.GetComponentInChildren<Animator>().Play("Open");

        door.transform.GetChild(0).gameObject.SetActive(true);
        edgeOfScreen.enabled = true;
    }

    private void closeDoor()
    {
        door.GetComponentInChildren<Animator>().Play("Idle");
        door.transform.GetChild(0).gameObject.SetActive(false);
        edgeOfScreen.enabled = false;
    }

    public void reset()
    {
        canWin = false;
        closeDoor();
    }

    public void startTask()
    {
        StartCoroutine(doTask());
    }

}
