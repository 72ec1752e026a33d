/*
 * Push-to-talk voice button. When voice is enabled it initializes the voice controller if needed
 * and joins a room named after the match room id; holding the button opens the mic and releasing
 * closes it, swapping the icon. On destroy it closes mic and speaker and leaves the room.
 */
using UnityEngine;

public class VoiceBtn : MonoBehaviour {

    public UISprite voiceIcon;
    string roomName;

	// Use this for initialization
	void Start () {
        if (!Setting.isVoiceEnable())
            return;
        if (!GVoiceController.current.isInitialized)
            GVoiceController.current.init();
        // The room name is the room id as text, so every player with the same room id lands in the
        // same voice room.
        roomName = MainSceneController.current.roomId.ToString();
        GVoiceController.current.joinRoom(roomName);
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    protected void OnDestroy()
    {
        if (GVoiceController.current != null 
            && GVoiceController.current.isInitialized)
        {
            GVoiceController.current.closeMic();
            GVoiceController.current.closeSpeaker();
            // Leaves the room joined in Start.
            GVoiceController.current.quitRoom(roomName);
        }
    }

    /// <summary>
    /// The press starts the mic and the release stops it; when voice is off or the controller is
    /// not initialized, presses do nothing.
    /// </summary>
    void OnPress(bool val)
    {
        if (!Setting.isVoiceEnable())
            return;

        if (!GVoiceController.current.isInitialized)
            return;

        if (val)
        {
            GVoiceController.current.openMic();
            voiceIcon.spriteName = "UI_MicOpen";
        }
        else
        {
            GVoiceController.current.closeMic();
            voiceIcon.spriteName = "UI_MicClose";
        }
    }

}
