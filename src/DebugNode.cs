/*
 * Debug overlay that copies LockStepController.current's turn indices, receive buffer size,
 * frame-lock and fast-mode flags, ping and transport flag into labels every frame.
 */
using UnityEngine;

public class DebugNode : MonoBehaviour {
	public UILabel playTurnIdxLabel;
	public UILabel sendTurnIdxLabel;
	public UILabel recvBufferSizeLabel;
	public UILabel frameLockLabel;
	public UILabel fastModeLabel;
	public UILabel fpsLabel;
	public UILabel pingLabel;
	public UILabel tcpLabel;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		LockStepController ctrl = LockStepController.current;
		
		playTurnIdxLabel.text = string.Format("PlayTurnIdx:{0}", ctrl.playTurnIdx);
		sendTurnIdxLabel.text = string.Format("SendTurnIdx:{0}", ctrl.sendTurnIdx);
		recvBufferSizeLabel.text = string.Format("RecvBufferSize:{0}", ctrl.recvBuffer.Count);
		frameLockLabel.text = string.Format("FrameLock:{0}", ctrl.frameLocked);
		fastModeLabel.text = string.Format("FastMode:{0}", ctrl.fastMode);
		// Based on the last frame alone, so it jumps from frame to frame; a delta of 0.02 s shows
		// 50.
		fpsLabel.text = string.Format("FPS:{0}", (int)(1f / Time.deltaTime));
		pingLabel.text = string.Format("Ping:{0}ms", ctrl.ping);
		tcpLabel.text = string.Format("Tcp:{0}", ctrl.useTcp);
	}
}
