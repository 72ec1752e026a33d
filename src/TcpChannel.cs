/*
 * Runs a client TCP connection in which each message is framed by a 4-byte big-endian length,
 * decodes the replies and matches them to pending requests by requestId. connectToServer starts an
 * async connect guarded by a 3 s one-shot timer. didConnect or didConnectTimeout then settles it;
 * on success the first header read is posted and requests marked waitResend are sent again.
 * ReceiveCallback alternates between reading a header and reading its body, and passes each full
 * body to explainMessage. Requests from sendMsg stay in requests until a reply or an error removes
 * them, and resetSocket chains a disconnect and a reconnect under the resetting flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;

[System.Serializable]
public class TcpChannel : SocketChannel
{
	/// <summary>
	/// Size of the length header that comes before every message body, both on receive and in
	/// TcpRequest.send's Fixed32BigEndian prefix.
	/// </summary>
	protected const int _kHeadLength = 4;
	public const int kCodeSuccess = 2;
	protected enum ReadStatus
	{
		waiting,
		reading
	}

	[Header("Tcp Channel")]
	protected byte[] _recieveBuffer = new byte[2048 * 1024];
	/// <summary>
	/// Body bytes still expected for the current message; it counts down as partial reads arrive.
	/// </summary>
	protected long _leftLen = 0;
	protected long _dataLen = 0;
	/// <summary>
	/// One-shot connect timeout; a late connect completion is ignored once this has moved
	/// socketStatus off connecting.
	/// </summary>
	protected System.Timers.Timer connectTimer;

	public enum SocketStatus
	{
		disconnected,
		connecting,
		connected,
		disconnecting
	}

	public SocketStatus socketStatus = SocketStatus.disconnected;
	protected ReadStatus _readStatus;

	/// <summary>
	/// Requests waiting for a reply; explainTcpResponse and handleResponseError look them up by
	/// requestId and remove them.
	/// </summary>
	public List<TcpRequest> requests = new List<TcpRequest> ();

	protected Action _connectSuccessCallback;
	protected Action _connectFailedCallback;
    public bool resetting;

    /// <summary>
    /// Set only when a decoded reply carries a code other than SUCCESS: the reply's type name and
    /// the code's enum name.
    /// </summary>
    public string lastErrMessageName;
    public string lastErrCode;

    public TcpChannel(SocketManager.kChannel channelId) : base(channelId)
    {
        initTimer();
    }

    protected void initTimer()
    {
        if (connectTimer == null)
        {
			// 3000 ms; with AutoReset off it fires at most once per Start.
			connectTimer = new System.Timers.Timer (3000);
			connectTimer.AutoReset = false;
			connectTimer.Elapsed += didConnectTimeout;
		}
    }

	public void connectToServer(string urlStr, int port, Action success, Action failure)
	{
		IPAddress ip;
		// The address family returned here decides whether a newly created socket is IPv4 or IPv6.
		var ipType = getServerAddress(urlStr, port, out ip);

		if (ip == null) 
		{
			// Failure is queued and not run inline, as on the other failure paths.
			if (failure != null) {
				Loom.QueueOnMainThread (() => {
					failure();
				});
			}
			return;
		}
			
		// A socket is created only when none exists; disconnectFromServer nulls it, so every
		// reconnect after a disconnect builds a fresh one.
		if (_clientSocket == null) 
		{
		    _clientSocket = new System.Net.Sockets.Socket(ipType, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
			Debug.LogFormat ("SocketChannel=> Connect {0}, host address:{1}, domain:{2}", ipType, ip.ToString(), urlStr);
        }

		domain = urlStr;
		this.port = port;

		_connectSuccessCallback = success;
		_connectFailedCallback = failure;

		// When already connected, success runs at once on the calling thread, not through Loom,
		// and no timer is started.
		if (isConnected()) 
		{
			Debug.Log("socket already connected");

			if (_connectSuccessCallback != null) {
				_connectSuccessCallback ();
			}
			return;
		}

		socketStatus = SocketStatus.connecting;
		connectTimer.Start ();

		SocketAsyncEventArgs args = new SocketAsyncEventArgs ();
		args.RemoteEndPoint = new IPEndPoint (ip, port);
		args.Completed += didConnect;

		// ConnectAsync returns false when the connect finished synchronously; Completed is not
		// raised then, so didConnect is called directly with a null sender.
		if (_clientSocket.ConnectAsync (args)) 
		{
			Debug.Log("async connecting...");
		}
		else 
		{
			Debug.Log("socket connected sync");
			didConnect (null, args);
		}
	}

	void didConnect(object sender, SocketAsyncEventArgs e)
	{
		// Drops completions that arrive after a timeout or a disconnect has already moved the
		// status away from connecting.
		if (socketStatus != SocketStatus.connecting) 
		{
			return;
		}

		if (e.SocketError != SocketError.Success) 
		{
			connectTimer.Stop ();
			socketStatus = SocketStatus.disconnected;
			Debug.LogFormat ("SocketChannel_{0}=> connect failed, error = {1}", channelId, e.SocketError);

			if (_connectFailedCallback != null) {
				Loom.QueueOnMainThread (() => {
					_connectFailedCallback ();
				});
			}
			return;
		}

		// The header read is posted before the status becomes connected, so a reply to the resends
		// below can already be received.
		startRecvLength ();

		connectTimer.Stop ();
		socketStatus = SocketStatus.connected;

		Debug.LogFormat ("SocketChannel_{2}=>连接成功, {0}:{1}", domain, port, channelId);

		if (_connectSuccessCallback != null) {
			Loom.QueueOnMainThread (() => {
				_connectSuccessCallback ();
			});
		}

        // Requests that timed out with needResend are sent again on the new socket; send(true)
        // restarts each one's timer.
        foreach (var request in requests)
        {
            if (request.waitResend && request.channel.channelId == channelId)
            {
                request.send(true);
                request.waitResend = false;
            }
        }
	}

	void didConnectTimeout(object obj, System.Timers.ElapsedEventArgs e)
	{
		switch (socketStatus) 
		{
		// Still connecting after 3 s: the socket is closed and failure is reported through the
		// completion of disconnectFromServer.
		case SocketStatus.connecting:
			Debug.LogFormat ("SocketChannel_{0}=> 连接超时", channelId);

			disconnectFromServer (() => 
				{
					if (_connectFailedCallback != null) {
						Loom.QueueOnMainThread (() => {
							_connectFailedCallback ();
						});
					}
				});
			
			break;

		case SocketStatus.connected:
			break;

		default:
			Debug.LogFormat ("SocketChannel_{0}=> 未知原因超时", channelId);
			break;
		}
	}

	public bool isConnected()
	{
		if (_clientSocket != null) {
			// Both must hold: the socket's own Connected flag and this channel's status, which
			// stays connecting until didConnect succeeds.
			return _clientSocket.Connected && SocketStatus.connected == socketStatus;
		}

		return false;
	}

	/// <summary>
	/// Wipes the buffer and counters and asks for exactly the 4 header bytes of the next message.
	/// </summary>
	void startRecvLength()
	{
		Array.Clear (_recieveBuffer, 0, _recieveBuffer.Length);
		_dataLen = 0;
		_leftLen = 0;
		_readStatus = ReadStatus.waiting;

		_clientSocket.BeginReceive (_recieveBuffer, 0, _kHeadLength, SocketFlags.None, ReceiveCallback, null);

		if (showDebugLog) {
			Debug.Log ("start recv length");
		}
	}

	void ReceiveCallback(IAsyncResult AR)
	{
		int len;
		try {
			len = _clientSocket.EndReceive (AR);
		} catch (Exception) {
			// A disconnect or reset closed the socket (and may have replaced it) while this receive waited.
			return;
		}

		// A zero-length read means the peer closed the stream; no further receive is posted.
		if (len <= 0)
			return;

		if (_readStatus == ReadStatus.waiting) 
		{
			// Big-endian decode of the header, for example bytes 00 00 01 2C give 300.
			_dataLen = (_recieveBuffer [0] << 24) + (_recieveBuffer [1] << 16) + (_recieveBuffer [2] << 8) + _recieveBuffer [3];

			if (showDebugLog) {
				Debug.LogFormat ("SocketChannel_{0}=> recv dataLen = {1}", channelId, _dataLen);
			}

			// A length of zero or less, or one larger than the buffer, cannot be framed, so the
			// whole connection is reset instead.
			if (_dataLen <= 0 || _dataLen > _recieveBuffer.Length) {
				Debug.LogErrorFormat ("SocketChannel_{0}=> recv dataLen error, dataLen = {1},bufferLen={2}", channelId, _dataLen, _recieveBuffer.Length);
				resetSocket ();
				return;
			}

			_leftLen = _dataLen;

			_readStatus = ReadStatus.reading;
			_clientSocket.BeginReceive (_recieveBuffer, _kHeadLength, (int)_dataLen, SocketFlags.None, ReceiveCallback, null);
		} 
		else if (_readStatus == ReadStatus.reading) 
		{
			// Partial body read. With _dataLen 300 and a first read of 120 bytes, _leftLen becomes
			// 180 and the next read starts at offset 4 + 300 - 180 = 124.
			if (len < _leftLen) 
			{
				_leftLen = _leftLen - len;
				if (showDebugLog) {
					Debug.LogFormat ("recv len = {0}, left len = {1}", len, _leftLen);
				}

				int offset = (int)(_kHeadLength + _dataLen - _leftLen);
				_clientSocket.BeginReceive (_recieveBuffer, offset, (int)_leftLen, SocketFlags.None, ReceiveCallback, null);
			} 
			else 
			{
				// The body is copied out before startRecvLength clears the shared buffer for the
				// next header.
				byte[] realBuf = new byte[_dataLen];
				Buffer.BlockCopy (_recieveBuffer, _kHeadLength, realBuf, 0, (int)_dataLen);

				if (showDebugLog) {
					Debug.Log ("recv success");
				}

                explainMessage (realBuf);

				startRecvLength ();
			}
		}
	}

	/// <summary>
	/// The resetting flag keeps concurrent resets out until the reconnect succeeds or the retry
	/// dialog's button is pressed.
	/// </summary>
	public void resetSocket(Action completion = null)
	{
        if (resetting)
        {
            Debug.Log("socket is already resetting");
            return;
        }

        resetting = true;

		disconnectFromServer (() => {
			connectToServer (domain, port, () => {
                resetting = false;
				if (completion != null) {
					completion ();
				}
            }, ()=>{
                // On a failed reconnect a retry dialog is shown, and resetting stays true while it
                // is open.
                string title = Localization.Get("hint", true);
                string msg = Localization.Get("ui_error_socketConnectFailed", true);
                string btn1 = Localization.Get("ui_retry", true);
                var osd = OSD.ShowOsd(title, msg, btn1, null);
                osd.GetComponent<UIPanel>().depth = 11000;
                osd.btn1Block = () =>
                {
                    UnityEngine.Object.Destroy(osd.gameObject);
                    // Cleared before the recursive call, because the guard at the top would
                    // otherwise return at once.
                    resetting = false;
                    resetSocket(completion);
                };
            });
		});
	}

	public void disconnectFromServer(Action completion)
	{
		switch (socketStatus) 
		{
		case SocketStatus.disconnected:
			break;
		case SocketStatus.connecting:
			break;
		case SocketStatus.connected:
			break;
		case SocketStatus.disconnecting:
			break;
		}

		// While teardown runs the status is disconnecting, so a pending didConnect bails out.
		socketStatus = SocketStatus.disconnecting;

		if (_clientSocket != null) 
		{
			// A socket that never connected (a connect that timed out) cannot be disconnected, only closed.
			if (_clientSocket.Connected)
				_clientSocket.Disconnect (false);
			if (!_clientSocket.Connected) 
			{
				Debug.LogFormat ("SocketChannel_{0}=> 连接已断开", channelId);
			}
			_clientSocket.Close ();
			_clientSocket = null;
		}

		// completion runs synchronously on the caller's thread after the socket is gone.
		socketStatus = SocketStatus.disconnected;

		if (completion != null) {
			completion ();
		}
	}

    public override void onLogout()
    { 
        base.onLogout();
        // The socket is closed before the requests are cleared; clearAllRequests stops each timer,
        // so none times out after logout.
        disconnectFromServer(null);
        clearAllRequests();
        resetting = false;
    }

    /// <summary>
    /// makeMsg supplies the request id; the reply's success or failure callback is later found by
    /// that id in requests.
    /// </summary>
    public void sendMsg<T>(LanreLix.CyveraSocketMessage.MessageType msgType, T msg, bool hangUI, bool needResend, Action<Hashtable> success, Action<Hashtable> failure)
	{
		var sMsg = makeMsg(msgType, msg);

		var request = new TcpRequest ();
		request.msg = sMsg;
		request.channel = this;
		request.requestId = sMsg.requestId;
		request.msgType = msgType;
		request.hangUI = hangUI;
        request.needResend = needResend;
		request.successAction = success;
		request.failureAction = failure;
		// Listed before it is sent, so a reply that comes back at once finds it.
		requests.Add (request);
		request.send (true);
	}

	/// <summary>
	/// The request is never listed and send(false) starts no timer, so nothing waits for a reply or
	/// ever times out.
	/// </summary>
	public void sendNoResponseMsg<T>(LanreLix.CyveraSocketMessage.MessageType msgType, T msg)
	{
		var sMsg = makeMsg(msgType, msg);

		var request = new TcpRequest ();
		request.msg = sMsg;
		request.channel = this;
		request.requestId = sMsg.requestId;
		request.msgType = msgType;
		request.send (false);
	}

	public void responseQuery<T>(LanreLix.CyveraSocketMessage.MessageType msgType, T msg)
	{
		sendNoResponseMsg (msgType, msg);
	}

	/// <summary>
	/// Decodes a reply payload as T and ends the pending request with that requestId. An empty or
	/// undecodable payload counts as a server error, a code other than SUCCESS as a failure, and
	/// anything else as success with the Hashtable from getSuccessInfo, or an empty one.
	/// </summary>
	public void explainTcpResponse<T>(byte[] buffer, int requestId, Func<T,Hashtable> getSuccessInfo)
	{
		if (buffer == null || buffer.Length == 0) 
		{
			handleResponseError (requestId, "NONE", Localization.Get("serverError", true));
			Debug.LogFormat ("SocketManager=> response payload is empty, msgType = {0}, requestId = {1}", typeof(T), requestId);
			return;
		}

		using (var stream = new MemoryStream (buffer)) 
		{
			T response = default(T);

			try 
			{
				response = ProtoBuf.Serializer.Deserialize<T> (stream);
			}
			catch (Exception e) 
			{
				Debug.LogError (e);
				response = default(T);
			}

			if (response != null) 
			{
				var errCode = getResponseErrCode (response);
				if (errCode != "SUCCESS") 
				{
                    Debug.Log("SocketManager=> ResponseCode is " + errCode);
                    
                    // The localized text key is errMsgKeyPrefix followed by the code's enum name.
                    var errMsg = Localization.Get(errMsgKeyPrefix + errCode, true);

                    lastErrMessageName = typeof(T).Name;
                    lastErrCode = errCode;
                    
                    handleResponseError(requestId, errCode, errMsg);
				} 
				else 
				{
					Hashtable info = null;
					if (getSuccessInfo != null) {
						info = getSuccessInfo (response);
					}

					if (info == null) {
						info = new Hashtable ();
					}

					var request = requests.Find (rq => {
						return rq.requestId == requestId;
					});

					// Unlisted before its callback is queued, so the callback's own requests (added on the
					// main thread) never race this removal.
					if (request != null) {
						requests.Remove (request);
						request.runSuccessAction (info);
					}
				}
			} 
			else 
			{
				var errMsg = Localization.Get("serverError", true);
				handleResponseError (requestId, "NONE", errMsg);
				Debug.LogFormat ("SocketManager=> response is null, requestId = {0}", requestId);
			}
		}
	}

	/// <summary>
	/// Reads a property named code by reflection. A type without one counts as SUCCESS, a null
	/// value or a failed read gives NONE, and otherwise the enum name of the value is returned, so
	/// an enum member named SUCCESS yields "SUCCESS".
	/// </summary>
	string getResponseErrCode(object response)
	{
		var prop = response.GetType().GetProperty("code");
		if (prop == null) {
			return "SUCCESS";
		}

		object val = null;

		try {
			val = prop.GetValue(response, null);
		}
		catch(Exception e) {
			Debug.LogError ("SocketManager=> handleResponseError get code failed");
			Debug.LogError (e);
		}

		if (val != null) {
			var type = prop.PropertyType;
			var num = Convert.ToInt32 (val);
			return Enum.GetName (type, val);
		} else {
			return "NONE";
		}
	}

    /// <summary>
    /// Builds an info table with errCode and errMsg for the failure callback; when no pending
    /// request has this id, nothing happens.
    /// </summary>
    protected void handleResponseError(int requestId, string errCode, string errMsg)
    {
        var info = new Hashtable();
        info["errCode"] = errCode;
        info["errMsg"] = errMsg;
        var request = requests.Find(rq => {
            return rq.requestId == requestId;
        });

        if (request != null) {
            requests.Remove(request);
            request.runFailureAction(info);
        }
    }

	/// <summary>
	/// Timers are stopped before the list is cleared; a timer left running would still fire
	/// didTimeout on its request.
	/// </summary>
	void clearAllRequests()
	{
		for (var idx = 0; idx < requests.Count; idx++) 
		{
			var request = requests [idx];
			request.stopTimer ();
		}
		requests.Clear ();
	}

	/// <summary>
	/// Decodes the outer envelope of a received body. A non-success envelope code fails the request
	/// with its id; otherwise runResponseHandler routes the nested payload by message type.
	/// </summary>
	protected void explainMessage (byte[] buffer)
	{
		using (var stream = new MemoryStream (buffer)) 
		{
			LanreLix.CyveraSocketMessage msg = null;

			try {
				msg = ProtoBuf.Serializer.Deserialize<LanreLix.CyveraSocketMessage> (stream);
			} 
			catch (SystemException) {
				Debug.LogError ("TcpChannel=> ProtoBuf cannot deserialize message");
				msg = null;
			}

			if (msg == null) 
			{
				return;
			}

			var requestId = msg.requestId;
			var msgType = msg.messageType;
			var nestMsg = msg.nestedProtoMsg;

			var code = msg.code;
			if (code != LanreLix.CyveraSocketMessage.CodeType.Success) 
			{
				Debug.LogFormat("TcpChannel=> 第一层解析错误:\ntype = {0},requestId = {1}, errcode = {2}", msg.messageType, requestId, code);

				var errStr = Localization.Get("serverError", true);

				// Only an invalid message type gets its own text; every other envelope error shows
				// the generic server error.
				if (code == LanreLix.CyveraSocketMessage.CodeType.InvalidSocketMessageType) {
					errStr = Localization.Get ("invalidMsgType", true);
				}

				handleResponseError (requestId, "NONE", errStr);
				return;
			}

			runResponseHandler (msg.messageType, nestMsg, requestId);
		}
	}

	public void sendTcpData(MemoryStream stream)
	{
		// With no socket the data is dropped and no request is notified; its timer, if started,
		// still runs.
		if (_clientSocket == null) {
			return;
		}
		var data = stream.ToArray ();
		var args = new SocketAsyncEventArgs ();
		args.SetBuffer (data, 0, data.Length);
		args.Completed += (sender, e) => 
			{
			};
		_clientSocket.SendAsync (args);
	}
}
