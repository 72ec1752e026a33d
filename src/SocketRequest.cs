/*
 * Holds the fields that TCP and UDP requests share: request id, message and message type.
 */
using UnityEngine;

[System.Serializable]
public class SocketRequest
{
		public int requestId;
		public LanreLix.CyveraSocketMessage msg;
		public LanreLix.CyveraSocketMessage.MessageType msgType;
}
