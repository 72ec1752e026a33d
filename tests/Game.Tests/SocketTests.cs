/*
 * Tests the game channel's wire format against a plain TCP listener, with the test acting as the
 * server. It reads the length-prefixed protobuf envelopes the client sends, decodes the request
 * nested inside each one, and writes back envelopes that carry the same request id. It then checks
 * which callback of the pending request runs.
 */
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using LanreLix;
using ProtoBuf;
using Xunit;

public class SocketTests
{
	/// <summary>
	/// Serializes without a length prefix, as the envelope's nestedProtoMsg field carries the inner
	/// message as raw bytes.
	/// </summary>
	static byte[] Bytes<T>(T message)
	{
		using (var stream = new MemoryStream()) {
			Serializer.Serialize(stream, message);
			return stream.ToArray();
		}
	}

	[Fact]
	public void GameChannelFramesRequestsAndMatchesRepliesByRequestId()
	{
		Harness.App(typeof(AppDelegate), typeof(UserData));
		// Port 0 lets the system pick a free port, which is read back on the next lines.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		var socket = SocketManager.sharedManager();
		bool connected = false;
		socket.gameChannel.connectToServer("127.0.0.1", port, () => connected = true, null);
		// The accept blocks until the client's connection attempt arrives, and only then is the
		// callback pumped.
		using (var server = listener.AcceptTcpClient()) {
			Harness.Pump(() => connected);
			var stream = server.GetStream();

			// A request goes out as a 4-byte big-endian length and the envelope, with the request nested.
			Hashtable success = null;
			socket.fetchUserId("alice", 7, info => success = info, null);
			// Blocks until the client has written one whole frame, so the request must be sent
			// before this read.
			var sent = Serializer.DeserializeWithLengthPrefix<CyveraSocketMessage>(stream, PrefixStyle.Fixed32BigEndian);
			Assert.Equal(CyveraSocketMessage.MessageType.FetchUserIdRequest, sent.messageType);
			// The inner request is decoded separately from the envelope's payload bytes.
			var request = Serializer.Deserialize<FetchUserIdProtoRequest>(new MemoryStream(sent.nestedProtoMsg));
			Assert.Equal("alice", request.account);
			Assert.Equal(7, request.accountId);

			// The reply with the same request id completes that request with the decoded fields.
			Serializer.SerializeWithLengthPrefix(stream, new CyveraSocketMessage {
				requestId = sent.requestId, messageType = CyveraSocketMessage.MessageType.FetchUserIdResponse,
				code = CyveraSocketMessage.CodeType.Success,
				nestedProtoMsg = Bytes(new FetchUserIdProtoResponse { code = FetchUserIdProtoResponse.ResponseCode.SUCCESS, userId = 42 })
			}, PrefixStyle.Fixed32BigEndian);
			Harness.Pump(() => success != null);
			Assert.Equal(42, success["userId"]);

			// A reply whose own code is not SUCCESS runs the failure callback instead.
			Hashtable failure = null;
			// The success callback fails the test if it runs at all.
			socket.fetchUserId("bob", 8, info => Assert.Fail("no success expected"), info => failure = info);
			sent = Serializer.DeserializeWithLengthPrefix<CyveraSocketMessage>(stream, PrefixStyle.Fixed32BigEndian);
			// The envelope itself says Success; only the nested code NONE makes the reply a
			// failure.
			Serializer.SerializeWithLengthPrefix(stream, new CyveraSocketMessage {
				requestId = sent.requestId, messageType = CyveraSocketMessage.MessageType.FetchUserIdResponse,
				code = CyveraSocketMessage.CodeType.Success,
				nestedProtoMsg = Bytes(new FetchUserIdProtoResponse { code = FetchUserIdProtoResponse.ResponseCode.NONE })
			}, PrefixStyle.Fixed32BigEndian);
			Harness.Pump(() => failure != null);
		}
		socket.gameChannel.disconnectFromServer(null);
		listener.Stop();
	}
}
