/*
 * Gets the shared socket manager and wires two test buttons to click handlers. While a touch is
 * active, it logs the name of that touch's last object every frame.
 */
using UnityEngine;

public class TestSceneController : MonoBehaviour {

	public GameObject udpStartBtn;
	public GameObject udpSendBtn;

	public SocketManager socket;

	protected void Awake()
	{
		socket = SocketManager.sharedManager();

		// Assigning onClick replaces any handler set earlier on these buttons.
		UIEventListener.Get(udpStartBtn).onClick = didPressUdpStartBtn;
		UIEventListener.Get(udpSendBtn).onClick = didPressUdpSendBtn;
	}

	void Start () {
	
	}

	void Update () {
        if (UICamera.currentTouch != null)
        {
            Debug.Log(UICamera.currentTouch.last.name);
        }
	}

	void didPressUdpStartBtn(GameObject btn)
	{
	}
	void didPressUdpSendBtn(GameObject btn)
	{

	}
}
