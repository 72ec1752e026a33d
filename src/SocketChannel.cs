/*
 * Base for one socket channel. It holds the endpoint (domain, port), the channel id and a
 * protected _clientSocket for subclasses. It resolves a host name to an address, preferring IPv6.
 * It wraps protobuf messages in a CyveraSocketMessage envelope stamped with a request id. Incoming
 * responses are dispatched by message type to handlers registered in
 * SocketManager.sharedManager().responseDict. Request ids come from a locked counter shared by
 * every message this instance builds.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.IO;
using ProtoBuf;
using LanreLix;
using UnityEngine;
using UnityEngine.Networking;


/// <summary>
/// Socket通道。
/// </summary>
[System.Serializable]
public class SocketChannel
{
    protected Socket _clientSocket;         // sonsocket对象
    public string domain;                   // 域名
    public int port;                        // 端口
    public SocketManager.kChannel channelId;    // 通道id
    public bool showDebugLog;			// 是否显示debug信息

    /// <summary>
    /// 错误信息本地化key前缀
    /// </summary>
    protected const string errMsgKeyPrefix = "ui_socketErrorMessage_";

    /// <summary>
    /// Holds the last id issued: 0 before the first call, then 1 through 1000000.
    /// </summary>
    protected int m_requestId;       // 该次请求的唯一requestId
    /// <summary>
    /// Serializes getRequestId so messages built on different threads never read and increment the
    /// counter at the same time.
    /// </summary>
    private object requestIdLock = new object();

    /// <summary>
    /// 构造特定通道的sonsocket
    /// </summary>
    /// <param name="channelId">频道id</param>
    public SocketChannel(SocketManager.kChannel channelId)
	{
		this.channelId = channelId;
	}


	/// <summary>
	/// 获取IP地址
	/// </summary>
	/// <param name="urlStr">统一资源定位地址</param>
	/// <param name="port">端口</param>
	/// <param name="address">IP 地址</param>
	/// <returns></returns>
	protected AddressFamily getServerAddress(string urlStr, int port, out IPAddress address)
	{
		address = null;

		// 1> 检查host地址
		if (string.IsNullOrEmpty(urlStr))
		{
			// A cast of -1 serves as the failure result; address stays null, so callers must test
			// for this value before using address.
			return (AddressFamily) (-1);
		}

		// 2> 尝试获取IP列表
		IPAddress[] addresses = null;
		try
		{
			addresses = Dns.GetHostAddresses(urlStr);
		}
		catch (System.SystemException exception)
		{
			Debug.Log("SocketChannel=> get host address failed, err:" + exception.Message);
			return (AddressFamily) (-1);
		}

		// The default is the first resolved address, reported as InterNetwork. For example, if DNS
		// returns [IPv4 a, IPv6 b], the loop switches to b and InterNetworkV6; if it returns only
		// IPv4 addresses, a is kept.
		address = addresses[0];

		// 3> 取出第一个IPV6
		AddressFamily family = AddressFamily.InterNetwork;
		for (int i = 0; i < addresses.Length; ++i)
			if (addresses[i].AddressFamily == AddressFamily.InterNetworkV6)
			{
				family = AddressFamily.InterNetworkV6;
				address = addresses[i];
				break;
			}

		return family;
	}


    /// <summary>
    /// 注销
    /// </summary>
    public virtual void onLogout()
    {
        // Clears the endpoint; it is virtual, so subclasses can add their own teardown.
        domain = null;
        port = 0;
    }



    /// <summary>
    /// 构造消息包体
    /// </summary>
    /// <returns>The message.</returns>
    /// <param name="msg">消息内容</param>
    /// <typeparam name="T">消息类型</typeparam>
    protected CyveraSocketMessage makeMsg<T>(CyveraSocketMessage.MessageType msgType, T msg)
    {
        using (MemoryStream buff = new MemoryStream())
        {
            // The typed message is encoded with protobuf-net into bytes that travel as
            // nestedProtoMsg. Each call consumes a fresh request id.
            Serializer.Serialize(buff, msg);

            CyveraSocketMessage pMsg = new CyveraSocketMessage
            {
                messageType = msgType,
                requestId = getRequestId (),
                nestedProtoMsg = buff.ToArray()
            };

            return pMsg;
        }
    }

	/// <summary>
	/// 制定唯一requestId
	/// </summary>
	/// <returns>The request identifier.</returns>
    public int getRequestId()
    {
        lock (requestIdLock)
        {
            // The counter wraps after 1000000: ids run …, 999999, 1000000, 1, 2, so an id repeats
            // only after a million messages.
            if (m_requestId >= 1000000)
            {
                m_requestId = 1;
            }
            else
            {
                m_requestId++;
            }
            return m_requestId;
        }
    }

    /// <summary>
    /// 执行协议回调方法
    /// </summary>
    /// <param name="msgType">消息类型</param>
    /// <param name="payload">消息内容</param>
    protected void runResponseHandler(CyveraSocketMessage.MessageType msgType, byte[] payload, int requestId)
    {
        SocketManager.ResponseHandler handler = null;
		// The handler is chosen by message type alone; requestId is passed through so the handler
		// can match the response to its request.
		SocketManager.sharedManager().responseDict.TryGetValue (msgType, out handler);
        if (handler != null)
        {
            handler(payload, requestId);
        }
        else
        {
			Debug.LogFormat ("SocketChannel=> cannot found response callback, msgType = {0}", msgType);
        }
    }


    // 解析协议
    public T explainServerPushMsg<T>(byte[] payload)
    {
        // Both an empty payload and a decode error return default(T), null for class types, after
        // logging, so callers must handle that value.
        if (payload == null || payload.Length == 0) {
			Debug.LogFormat ("SocketChannel=> server push payload is empty, msgType = {0}", typeof(T));
            return default(T);
        }
        using (MemoryStream stream = new MemoryStream(payload))
        {
            T msg = default(T);
			try {
				msg = Serializer.Deserialize<T>(stream);
			} catch (Exception ex) {
				Debug.LogError (ex);
				msg = default(T);
			}
            return msg;
        }
    }
}
