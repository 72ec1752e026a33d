// The TCP framing both socket fronts of the game's servers share: a 4-byte big-endian length, then a
// LanreLix.CyveraSocketMessage whose nestedProtoMsg holds the request or the answer. One connection a client.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LanreLix;
using ProtoBuf;
using ProtoBuf.Meta;
using MessageType = LanreLix.CyveraSocketMessage.MessageType;

/// <summary>One client's connection to a front.</summary>
public class Conn
{
	public readonly string front;
	public readonly int id;
	public Store.User user;            // bound by RegisterUserId / RegisterUserIdRoomChannel
	readonly TcpClient client;
	readonly NetworkStream stream;
	public bool closed;

	public Conn(string front, int id, TcpClient client)
	{
		this.front = front;
		this.id = id;
		this.client = client;
		client.NoDelay = true;
		client.SendTimeout = 3000;          // a client that stops reading is dropped instead of stalling the server
		stream = client.GetStream();
	}

	public static byte[] Encode(object nested)
	{
		if (nested == null) return null;
		using (var ms = new MemoryStream()) {
			RuntimeTypeModel.Default.Serialize(ms, nested);
			return ms.ToArray();
		}
	}

	/// <summary>Sends one message, header and body in one write; code Success unless told otherwise.</summary>
	public void Send(MessageType type, int requestId, object nested, CyveraSocketMessage.CodeType code = CyveraSocketMessage.CodeType.Success)
	{
		var msg = new CyveraSocketMessage { requestId = requestId, messageType = type, code = code, nestedProtoMsg = Encode(nested) };
		byte[] body;
		using (var ms = new MemoryStream()) {
			Serializer.Serialize(ms, msg);
			body = ms.ToArray();
		}
		var frame = new byte[4 + body.Length];
		frame[0] = (byte)(body.Length >> 24);
		frame[1] = (byte)(body.Length >> 16);
		frame[2] = (byte)(body.Length >> 8);
		frame[3] = (byte)body.Length;
		Buffer.BlockCopy(body, 0, frame, 4, body.Length);
		lock (this) {
			if (closed) return;
			try {
				stream.Write(frame, 0, frame.Length);
			} catch (Exception e) {
				Console.WriteLine("{0} conn {1}: send failed: {2}", front, id, e.Message);
				Close();
			}
		}
	}

	public void Close()
	{
		closed = true;
		try { client.Close(); } catch (Exception) { }
	}

	/// <summary>The next message, or null when the peer has closed.</summary>
	public CyveraSocketMessage Read()
	{
		var header = new byte[4];
		if (!ReadExactly(header)) return null;
		int len = header[0] << 24 | header[1] << 16 | header[2] << 8 | header[3];
		if (len < 0 || len > 2 * 1024 * 1024) return null;
		var body = new byte[len];
		if (!ReadExactly(body)) return null;
		using (var ms = new MemoryStream(body)) return Serializer.Deserialize<CyveraSocketMessage>(ms);
	}

	bool ReadExactly(byte[] buffer)
	{
		int got = 0;
		while (got < buffer.Length) {
			int n;
			try { n = stream.Read(buffer, got, buffer.Length - got); } catch (Exception) { return false; }
			if (n <= 0) return false;
			got += n;
		}
		return true;
	}
}

/// <summary>A TCP listener on 127.0.0.1 whose messages are handled one at a time under the store's lock.</summary>
public abstract class TcpFront
{
	protected readonly Store store;
	protected readonly Settings settings;
	readonly TcpListener listener;
	readonly string name;
	int lastConnId;

	protected TcpFront(string name, Settings settings, Store store, int port)
	{
		this.name = name;
		this.settings = settings;
		this.store = store;
		listener = new TcpListener(IPAddress.Parse(settings.ip), port);
	}

	public void Start()
	{
		listener.Start();
		new Thread(() => {
			while (true) {
				var client = listener.AcceptTcpClient();
				var conn = new Conn(name, Interlocked.Increment(ref lastConnId), client);
				new Thread(() => Serve(conn)) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
	}

	void Serve(Conn conn)
	{
		Console.WriteLine("{0} conn {1} open", name, conn.id);
		while (true) {
			CyveraSocketMessage msg;
			try {
				msg = conn.Read();
			} catch (Exception e) {
				Console.WriteLine("{0} conn {1}: bad message: {2}", name, conn.id, e.Message);
				break;
			}
			if (msg == null) break;
			lock (store) {
				try {
					Handle(conn, msg);
				} catch (Exception e) {
					Console.WriteLine("{0} {1} conn {2}: error: {3}", name, msg.messageType, conn.id, e);
					conn.Send(msg.messageType, msg.requestId, null, CyveraSocketMessage.CodeType.ServerErrorWhenHandling);
				}
			}
		}
		conn.Close();
		lock (store) {
			Console.WriteLine("{0} conn {1} closed{2}", name, conn.id, conn.user == null ? "" : " (user " + conn.user.userId + ")");
			Closed(conn);
		}
	}

	protected abstract void Handle(Conn conn, CyveraSocketMessage msg);

	protected virtual void Closed(Conn conn) { }

	protected static T Read<T>(CyveraSocketMessage msg)
	{
		using (var ms = new MemoryStream(msg.nestedProtoMsg ?? new byte[0])) return Serializer.Deserialize<T>(ms);
	}

	/// <summary>The answer to a request: the type after the request's, the request's id, code Success.</summary>
	protected void Reply(Conn conn, CyveraSocketMessage request, object response, string user, string result)
	{
		Log(request.messageType, user, result);
		conn.Send(request.messageType + 1, request.requestId, response);
	}

	protected void Log(MessageType type, string user, string result)
	{
		Console.WriteLine("{0} {1} user {2}{3}", name, type, user, string.IsNullOrEmpty(result) ? "" : ": " + result);
	}

	/// <summary>A push to a user's connection (requestId 0); dropped when the user is not connected.</summary>
	public static void Push(Conn conn, MessageType type, object push, string what)
	{
		if (conn == null || conn.closed) return;
		Console.WriteLine("{0} push {1} -> user {2}{3}", conn.front, type, conn.user == null ? "?" : conn.user.userId.ToString(),
			string.IsNullOrEmpty(what) ? "" : ": " + what);
		conn.Send(type, 0, push);
	}
}
