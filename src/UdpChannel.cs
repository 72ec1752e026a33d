/*
 * Exchanges protobuf-encoded messages with one server endpoint over UDP, one message per datagram
 * and with no length prefix. start resolves the address, creates the datagram socket once and
 * begins a receive loop that decodes each datagram and then posts the next receive. Messages sent
 * with sendMsg stay in requests with a running timer until an UdpAck naming their requestId
 * arrives. Every other incoming message is acknowledged with an UdpAck before runResponseHandler
 * dispatches it.
 */
using UnityEngine;
using System.Net;
using System;
using System.Net.Sockets;
using System.IO;
using System.Collections.Generic;

[System.Serializable]
public class UdpChannel: SocketChannel
{
	public IPAddress address;
	/// <summary>
	/// Server endpoint built in start; sends go to it, and it is passed by ref to each receive.
	/// </summary>
	EndPoint ep;
	[Header("Udp Channel")]
	protected byte[] _recieveBuffer = new byte[1024];
	public List<UdpRequest> requests = new List<UdpRequest>();

	public UdpChannel(SocketManager.kChannel channelId): base(channelId)
	{
	}

	public override void onLogout()
	{ 
		base.onLogout ();
		// Closing the socket makes the pending receive's EndReceive throw, which ReceiveCallback
		// catches and stops on.
		_clientSocket.Close ();
		_clientSocket = null;
		requests.Clear ();
	}

	public void start(string urlStr, int port)
	{
		var ipType = getServerAddress (urlStr, port, out address);
		if (address == null) {
			return;
		}

		if (_clientSocket == null) 
		{
			_clientSocket = new Socket (ipType, SocketType.Dgram, ProtocolType.Udp);
			Debug.LogFormat ("UdpChannel=> Start {0}, host address:{1}, domain:{2}", ipType, address.ToString(), urlStr);
		}
		
		domain = urlStr;
		this.port = port;

		// Must be set before beginRecv, because the receive call takes ep by reference.
		ep = new IPEndPoint (address, port);

		beginRecv ();
	}

	void beginRecv()
	{
		Array.Clear (_recieveBuffer, 0, _recieveBuffer.Length);
		_clientSocket.BeginReceiveFrom (_recieveBuffer, 0, _recieveBuffer.Length, SocketFlags.None, ref ep, ReceiveCallback, null);
	}

	void ReceiveCallback(IAsyncResult AR) 
	{
		int len;
		try {
			len = _clientSocket.EndReceive (AR);
		} catch (Exception) {
			// onLogout closed the socket while this receive waited.
			return;
		}

		if (len <= 0)
			return;

		if (showDebugLog) {
			Debug.LogFormat ("UdpChannel=> recv success, len = {0}", len);
		}

		// The next receive is posted only after decoding, because it clears the same buffer.
		explainMessage (_recieveBuffer, len);

		beginRecv ();
	}

	protected void explainMessage (byte[] buffer, int dataLen)
	{
		using (var stream = new MemoryStream ()) 
		{
			// Only the len bytes received are decoded; the remainder of the buffer is zero-filled
			// by beginRecv and does not belong to the datagram.
			stream.Write (buffer, 0, dataLen);
			stream.Position = 0;

			LanreLix.CyveraSocketMessage msg = null;

			try {
				msg = ProtoBuf.Serializer.Deserialize<LanreLix.CyveraSocketMessage> (stream);
			} 
			catch (SystemException) {
				Debug.LogError ("UdpChannel=> ProtoBuf cannot deserialize message");
				msg = null;
			}

			if (msg == null) 
			{
				return;
			}

			var requestId = msg.requestId;
			var msgType = msg.messageType;
			var nestMsg = msg.nestedProtoMsg;

			// An incoming ack settles one of this channel's own requests and is never acknowledged
			// itself.
			if (msg.messageType == LanreLix.CyveraSocketMessage.MessageType.UdpAck) {
				didRecvUdpAck (nestMsg);
			}
			else {
				//同udp通道正常接收
                sendUdpAck(requestId);
				runResponseHandler (msg.messageType, nestMsg, requestId);
			}
		}
	}

	public void sendMsg<T>(LanreLix.CyveraSocketMessage.MessageType msgType, T msg, Action success, Action failure)
	{
		var sMsg = makeMsg (msgType, msg);

		var request = new UdpRequest ();
		request.msg = sMsg;
		request.channel = this;
		request.requestId = sMsg.requestId;
		request.msgType = msgType;
		// needAck makes send list the request and start its retry timer; sendNoAckMsg leaves it
		// off, so those messages are fire-and-forget.
		request.needAck = true;
		request.successAction = success;
		request.failureAction = failure;
		request.send ();
	}

	public void sendNoAckMsg<T>(LanreLix.CyveraSocketMessage.MessageType msgType, T msg)
	{
		var sMsg = makeMsg (msgType, msg);

		var request = new UdpRequest ();
		request.msg = sMsg;
		request.channel = this;
		request.requestId = sMsg.requestId;
		request.msgType = msgType;
		request.send ();
	}

	/// <summary>
	/// Serializes the envelope without a length prefix, since each datagram carries exactly one
	/// message.
	/// </summary>
	public void sendRequest(UdpRequest req)
	{
		using (MemoryStream stream = new MemoryStream ()) 
		{
			ProtoBuf.Serializer.Serialize<LanreLix.CyveraSocketMessage> (stream, req.msg);
			var data = stream.ToArray ();
			if (_clientSocket != null) {
				_clientSocket.BeginSendTo (data, 0, data.Length, SocketFlags.None, ep, SendCallback, null);
				// Every message except an ack goes out in two identical datagrams; acks are sent
				// once.
				if(req.msgType != LanreLix.CyveraSocketMessage.MessageType.UdpAck)
				{
					_clientSocket.BeginSendTo (data, 0, data.Length, SocketFlags.None, ep, SendCallback, null);
				}
			}
		}
	}

	void SendCallback(IAsyncResult AR)
	{
		_clientSocket.EndSend (AR);
	}

	void didRecvUdpAck(byte[] payload)
	{
		var ack = explainServerPushMsg<LanreLix.UdpAckProto> (payload);

		if (ack != null) 
		{
			if (showDebugLog) {
				Debug.LogFormat ("UdpChannel=> recv ack, requestId = {0}", ack.requestId);
			}

			// The ack's payload names the acknowledged requestId; an unknown id, for example from
			// a request that already gave up, is ignored.
			var request = requests.Find(rq => {
				return rq.requestId == ack.requestId;
			});

			if (request != null) {
				request.stopTimer ();
				request.runSuccessAction ();
				requests.Remove (request);
			}
		}
	}

    void sendUdpAck(int requestId)
    {
        var proto = new LanreLix.UdpAckProto();
        // The ack carries the current user's id along with the requestId being confirmed.
        proto.userId = UserData.current.userId;
        proto.requestId = requestId;
        sendNoAckMsg<LanreLix.UdpAckProto>(LanreLix.CyveraSocketMessage.MessageType.UdpAck, proto);
    }
}
