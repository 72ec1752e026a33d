// Stand-in for the game's lock-step server: the UDP front (one datagram = one CyveraSocketMessage; the hello is
// acked to its source) and the turn loop, which every Settings.turnMs emits the next turn of each started room with
// every player's commands for it, in the order they came, to all players of the room (over UDP, or over the room
// TCP for a player that switched), and keeps the turns so lost ones can be fetched again. The loop also ends waits in
// the match queue that ran too long; Settings.udpLoss and stallTurn play a lossy network and a stalled room.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LanreLix;
using ProtoBuf;
using MessageType = LanreLix.CyveraSocketMessage.MessageType;

public class LockstepUdp
{
	const int MaxDatagram = 1024;                 // the client's receive buffer (UdpChannel)
	static readonly TimeSpan JoinWithin = TimeSpan.FromSeconds(60);     // a room channel never bound this long after the match: gone

	readonly Settings settings;
	readonly Store store;
	readonly Matcher matcher;
	readonly Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
	int lastRequestId;
	int sentCount;                                // datagrams sent, for Settings.udpLoss

	public LockstepUdp(Settings settings, Store store, Matcher matcher)
	{
		this.settings = settings;
		this.store = store;
		this.matcher = matcher;
	}

	public void Start()
	{
		socket.Bind(new IPEndPoint(IPAddress.Parse(settings.ip), settings.udpPort));
		new Thread(ReceiveLoop) { IsBackground = true }.Start();
		new Thread(TurnLoop) { IsBackground = true }.Start();
	}

	void ReceiveLoop()
	{
		var buffer = new byte[65536];
		while (true) {
			EndPoint from = new IPEndPoint(IPAddress.Any, 0);
			int len;
			try {
				len = socket.ReceiveFrom(buffer, ref from);
			} catch (SocketException) {
				continue;                          // e.g. an ICMP "port unreachable" from a client that has gone
			}
			CyveraSocketMessage msg;
			try {
				using (var ms = new MemoryStream(buffer, 0, len)) msg = Serializer.Deserialize<CyveraSocketMessage>(ms);
			} catch (Exception e) {
				Console.WriteLine("udp: bad datagram from {0}: {1}", from, e.Message);
				continue;
			}
			lock (store) {
				try {
					Handle((IPEndPoint)from, msg);
				} catch (Exception e) {
					Console.WriteLine("udp {0}: error: {1}", msg.messageType, e);
				}
			}
		}
	}

	static T Read<T>(CyveraSocketMessage msg)
	{
		using (var ms = new MemoryStream(msg.nestedProtoMsg ?? new byte[0])) return Serializer.Deserialize<T>(ms);
	}

	RoomPlayer Player(int roomId, int userId, out Room room)
	{
		matcher.rooms.TryGetValue(roomId, out room);
		return room == null ? null : room.Find(userId);
	}

	void Handle(IPEndPoint from, CyveraSocketMessage msg)
	{
		Room room;
		switch (msg.messageType) {
		case MessageType.SendHelloFC: {
			var hello = Read<HelloInfoProto>(msg);
			var p = Player(hello.roomId, hello.userId, out room);
			if (p == null) {
				Console.WriteLine("udp SendHelloFC user {0}: room {1} not found, no ack", hello.userId, hello.roomId);
				return;
			}
			p.udp = from;
			bool sent = Send(from, Datagram(MessageType.UdpAck, new UdpAckProto { userId = hello.userId, requestId = msg.requestId }));
			Console.WriteLine("udp SendHelloFC user {0}: room {1}, from {2}, ack {3}{4}", hello.userId, hello.roomId, from, msg.requestId, sent ? "" : " lost");
			break;
		}
		case MessageType.SendLockstepTurnRequest: {
			var req = Read<SendLockstepTurnProtoRequest>(msg);
			var p = Player(req.roomId, req.userId, out room);
			if (p == null) return;
			if (!p.useTcp) p.udp = from;
			Receive(room, p, req);
			break;
		}
		case MessageType.UdpAck:
		case MessageType.PingServerQueryResponse:
			break;                                 // the client acks every datagram it gets; nothing to do
		default:
			Console.WriteLine("udp {0} from {1}: not a lock-step message", msg.messageType, from);
			break;
		}
	}

	byte[] Datagram(MessageType type, object nested)
	{
		var msg = new CyveraSocketMessage {
			requestId = Interlocked.Increment(ref lastRequestId), messageType = type,
			code = CyveraSocketMessage.CodeType.Success, nestedProtoMsg = Conn.Encode(nested)
		};
		using (var ms = new MemoryStream()) {
			Serializer.Serialize(ms, msg);
			return ms.ToArray();
		}
	}

	/// <summary>Sends a datagram; false when it is lost on the way (every Settings.udpLoss-th one).</summary>
	bool Send(IPEndPoint to, byte[] data)
	{
		if (settings.udpLoss > 0 && ++sentCount % settings.udpLoss == 0) return false;
		try { socket.SendTo(data, to); } catch (SocketException e) { Console.WriteLine("udp send to {0} failed: {1}", to, e.Message); }
		return true;
	}

	/// <summary>A player's turn (over UDP or the room TCP): its commands go into the turn it names, or into the next
	/// turn to emit when that one has gone; a player far off the server's turn is told to align (NotifySendDelay).</summary>
	public void Receive(Room room, RoomPlayer p, SendLockstepTurnProtoRequest req)
	{
		if (!room.started || room.over || p.done) return;
		if (req.turnIdx == p.lastTurnIdx) return;          // the second copy of a UDP datagram
		p.lastTurnIdx = req.turnIdx;
		int idx = Math.Max(req.turnIdx, room.serverTurn);
		if (req.command.Count > 0) {
			List<GeneralLockstepCommandProto> bucket;
			if (!room.buckets.TryGetValue(idx, out bucket)) room.buckets[idx] = bucket = new List<GeneralLockstepCommandProto>();
			foreach (var data in req.command) bucket.Add(new GeneralLockstepCommandProto { userId = p.user.userId, data = data });
		}
		if ((req.turnIdx < room.serverTurn - 3 || req.turnIdx > room.serverTurn + 5) && DateTime.Now >= p.nextAlign && p.conn != null) {
			p.nextAlign = DateTime.Now.AddSeconds(1);
			TcpFront.Push(p.conn, MessageType.NotifySendDelayServerPush, new NotifySendDelayProtoServerPush { currentServerTurnIdx = room.serverTurn },
				string.Format("sent turn {0}, server turn {1}", req.turnIdx, room.serverTurn));
		}
	}

	void TurnLoop()
	{
		while (true) {
			Thread.Sleep(5);
			lock (store) {
				matcher.ExpireWaiting();
				foreach (var room in matcher.rooms.Values.ToList()) {
					// A room that is over keeps its turns going (the clients play on behind their game-over panels and
					// the fallen watch) until every player has left the room channel, then closes.
					if (room.over && room.players.All(p => p.conn == null || p.conn.closed)) {
						matcher.rooms.Remove(room.id);
						Console.WriteLine("room {0} closed", room.id);
						continue;
					}
					if (!room.started) {
						// Players who went away before the start do not hold the others back.
						if (room.players.Any(p => p.ready) && room.players.All(p => p.ready || Gone(room, p))) Begin(room);
						else if (room.players.All(p => Gone(room, p))) {
							foreach (var p in room.players) { p.done = true; p.user.room = null; }
							CheckOver(room);
						}
						continue;
					}
					if (room.serverTurn == settings.stallTurn && settings.stallTurn > 0 && room.stallMs == 0) {
						room.stallMs = settings.stallSeconds * 1000;
						Console.WriteLine("room {0}: turns stall at turn {1} for {2} s", room.id, room.serverTurn, settings.stallSeconds);
					}
					// Turn n goes out one turn after the clients send it, so their commands for it have arrived.
					while (room.serverTurn < settings.maxTurns && room.clock.ElapsedMilliseconds >= (long)(room.serverTurn + 2) * settings.turnMs + room.stallMs) Emit(room);
				}
			}
		}
	}

	void Emit(Room room)
	{
		var turn = new LockstepTurnProto { turnIdx = room.serverTurn };
		List<GeneralLockstepCommandProto> bucket;
		if (room.buckets.TryGetValue(room.serverTurn, out bucket)) {
			turn.lockstepCommands.AddRange(bucket);
			room.buckets.Remove(room.serverTurn);
		}
		// A player who left the room channel and did not come back leaves the game.
		foreach (var p in room.players) {
			if (p.done || !Gone(room, p)) continue;
			turn.lockstepCommands.Add(new GeneralLockstepCommandProto { userId = p.user.userId, data = new[] { (byte)kLockStepAction.exitGame } });
			p.rank = room.NextLoserRank;
			p.done = true;
			p.user.room = null;
			Console.WriteLine("room {0} turn {1}: user {2} left, exitGame sent (rank {3})", room.id, turn.turnIdx, p.user.userId, p.rank);
		}
		room.turns.Add(turn);
		room.serverTurn++;

		var push = new LockstepTurnProtoServerPush { lockstepTurn = turn };
		byte[] datagram = Datagram(MessageType.LockstepTurnServerPush, push);
		foreach (var p in room.players) {
			if (!p.useTcp && p.udp != null && datagram.Length <= MaxDatagram) {
				if (!Send(p.udp, datagram)) Console.WriteLine("room {0} turn {1}: the datagram to user {2} is lost", room.id, turn.turnIdx, p.user.userId);
			} else if (p.conn != null && !p.conn.closed) {
				p.conn.Send(MessageType.LockstepTurnServerPush, 0, push);
			}
		}
		if (turn.turnIdx % 200 == 0 || turn.lockstepCommands.Count > 0 && settings.logCommands)
			Console.WriteLine("room {0} turn {1} relayed: {2} commands{4} to [{3}]", room.id, turn.turnIdx, turn.lockstepCommands.Count,
				string.Join(",", room.players.Select(p => p.user.userId + (p.useTcp ? "/tcp" : p.udp != null ? "/udp" : "/-"))),
				settings.logCommands ? " (" + string.Join(", ", turn.lockstepCommands.Select(Describe)) + ")" : "");
		if (room.serverTurn >= settings.maxTurns) {
			Console.WriteLine("room {0}: {1} turns, the game is over", room.id, room.serverTurn);
			foreach (var p in room.players) if (!p.done) { p.done = true; p.user.room = null; }
		}
		CheckOver(room);
	}

	/// <summary>A relayed command as the log shows it: user, action and what it carries (e.g. "2 hitPlayer 1 -100").</summary>
	static string Describe(GeneralLockstepCommandProto c)
	{
		var cmd = new LockStepCmd();
		cmd.explainBytes(c.data);
		switch (cmd.action) {
		case kLockStepAction.move: case kLockStepAction.faceDirection: case kLockStepAction.attack:
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2:0.0},{3:0.0},{4:0.0}", c.userId, cmd.action, cmd.offset.x, cmd.offset.y, cmd.offset.z);
		case kLockStepAction.hitPlayer: return string.Format("{0} hitPlayer {1} -{2}{3}", c.userId, cmd.targetId, cmd.damage, cmd.flag != 0 ? " flag " + cmd.flag : "");
		default: return string.Format("{0} {1} {2} {3}", c.userId, cmd.action, cmd.targetId, cmd.cnt);
		}
	}

	/// <summary>Every player is told the game starts (StartGame); the turns begin.</summary>
	public void Begin(Room room)
	{
		room.started = true;
		room.clock.Start();
		foreach (var p in room.players)
			TcpFront.Push(p.conn, MessageType.StartGameServerPush, new StartGameProtoServerPush { roomId = room.id }, "room " + room.id);
	}

	/// <summary>A player without a room connection for a while: closed and not bound again, or never bound.</summary>
	bool Gone(Room room, RoomPlayer p)
	{
		if (p.conn != null) return false;
		if (p.leftAt != DateTime.MinValue) return DateTime.Now - p.leftAt > TimeSpan.FromSeconds(settings.leaveAfter);
		return DateTime.Now - room.madeAt > JoinWithin;
	}

	/// <summary>A room whose players have all finished stops its turns (and is closed a little later).</summary>
	public void CheckOver(Room room)
	{
		if (room.over || room.players.Any(p => !p.done)) return;
		room.over = true;
		Console.WriteLine("room {0} over after {1} turns: {2}", room.id, room.serverTurn,
			string.Join(", ", room.players.OrderBy(p => p.rank).Select(p => "user " + p.user.userId + " rank " + p.rank)));
	}
}
