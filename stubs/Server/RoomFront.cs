// Stand-in for the game's match making and room server: the match queue (fed by the game channel), the rooms it
// makes, and the room TCP channel (bind, game info, ready/start, win/lose with rewards, lock-step over TCP).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using LanreLix;
using MessageType = LanreLix.CyveraSocketMessage.MessageType;
using User = Store.User;

/// <summary>Players waiting together for a match: a lone player or a whole team, led by its leader.</summary>
public class MatchGroup
{
	public User leader;
	public List<User> users = new List<User>();
	public BattleTypeProto type;
	public DateTime queuedAt = DateTime.Now;
}

public class RoomPlayer
{
	public User user;
	public int spawnPoint;
	public bool ready, useTcp, done, won, extraAward;
	public int rank;
	public Conn conn;                   // the room TCP connection bound by RegisterUserIdRoomChannel
	public IPEndPoint udp;              // learned from the lock-step hello
	public int lastTurnIdx = -1;        // the last turn received (UDP sends each turn twice)
	public DateTime nextAlign, leftAt;
}

public class Room
{
	public int id, stage;
	public BattleTypeProto type;
	public List<RoomPlayer> players = new List<RoomPlayer>();
	public List<FetchGameInfoProtoResponse.SupplyBoxInfoProto> boxes = new List<FetchGameInfoProtoResponse.SupplyBoxInfoProto>();
	public Vector3fProto gas;
	public bool started, over;
	public Stopwatch clock = new Stopwatch();
	public int serverTurn;                                            // the next turn to emit
	public long stallMs;                                              // how long the turns stalled (Settings.stallTurn)
	public List<LockstepTurnProto> turns = new List<LockstepTurnProto>();  // every emitted turn, by index
	public Dictionary<int, List<GeneralLockstepCommandProto>> buckets = new Dictionary<int, List<GeneralLockstepCommandProto>>();
	public DateTime madeAt = DateTime.Now;

	public RoomPlayer Find(int userId) { return players.FirstOrDefault(p => p.user.userId == userId); }
	/// <summary>The rank of the next player to lose: one more than the players who have not lost yet.</summary>
	public int NextLoserRank { get { return players.Count(p => !(p.done && !p.won)); } }
}

/// <summary>The match queue: when Settings.matchSize players of one battle type wait, they get a room.</summary>
public class Matcher
{
	readonly Settings settings;
	readonly Store store;
	readonly Random random;
	readonly List<MatchGroup> queue = new List<MatchGroup>();
	public readonly Dictionary<int, Room> rooms = new Dictionary<int, Room>();
	int lastRoomId;

	public Matcher(Settings settings, Store store, Random random)
	{
		this.settings = settings;
		this.store = store;
		this.random = random;
	}

	/// <summary>Queues the user with the user's team (the leader asked); a group that cannot play gets MatchFailure.</summary>
	public void Queue(User leader, BattleTypeProto type)
	{
		var group = new MatchGroup { leader = leader, type = type };
		if (leader.team != null) group.users.AddRange(leader.team.members.Select(id => store.FindUser(id)));
		else group.users.Add(leader);
		string why = null;
		if (group.users.Count > settings.matchSize) why = "a team of " + group.users.Count + " does not fit a room of " + settings.matchSize;
		foreach (var u in group.users) {
			if (!u.online || u.room != null || (u.queued != null)) why = why ?? "user " + u.userId + " is not free";
			if (type == BattleTypeProto.TOURNAMENT && (u.level < 5 || u.coin < BattlePanel.kTournamentFee))
				why = why ?? "user " + u.userId + " cannot pay the tournament";
		}
		if (why != null) {
			foreach (var u in group.users)
				TcpFront.Push(u.game, MessageType.MatchFailureServerPush, new MatchFailureProtoServerPush { code = MatchFailureProtoServerPush.ResponseCode.NONE }, why);
			return;
		}
		foreach (var u in group.users) u.queued = group;
		queue.Add(group);
		Console.WriteLine("match queue {0}: +[{1}], {2} waiting", type, string.Join(",", group.users.Select(u => u.userId)),
			queue.Where(g => g.type == type).Sum(g => g.users.Count));
		foreach (var u in group.users)
			if (u != leader) TcpFront.Push(u.game, MessageType.TeamStartMatchServerPush, new TeamStartMatchProtoServerPush { battleType = type }, type.ToString());
		TryMatch(type);
	}

	/// <summary>Takes the group out of the queue; the others of the group are told (TeamCancelMatch, or MatchFailure when why is given).</summary>
	public void Cancel(MatchGroup group, string why)
	{
		if (!queue.Remove(group)) return;
		foreach (var u in group.users) u.queued = null;
		Console.WriteLine("match queue {0}: -[{1}]{2}", group.type, string.Join(",", group.users.Select(u => u.userId)), why == null ? "" : " (" + why + ")");
		foreach (var u in group.users) {
			if (why != null) TcpFront.Push(u.game, MessageType.MatchFailureServerPush, new MatchFailureProtoServerPush { code = MatchFailureProtoServerPush.ResponseCode.NONE }, why);
			else if (u != group.leader) TcpFront.Push(u.game, MessageType.TeamCancelMatchServerPush, new TeamCancelMatchProtoServerPush { battleType = group.type }, "");
		}
	}

	/// <summary>Groups that waited longer than Settings.matchWait leave the queue with MatchFailure.</summary>
	public void ExpireWaiting()
	{
		if (settings.matchWait <= 0) return;
		foreach (var g in queue.Where(g => DateTime.Now - g.queuedAt > TimeSpan.FromSeconds(settings.matchWait)).ToList())
			Cancel(g, "no match in " + settings.matchWait + " s");
	}

	void TryMatch(BattleTypeProto type)
	{
		while (true) {
			var picked = new List<MatchGroup>();
			int count = 0;
			foreach (var g in queue.Where(g => g.type == type)) {
				if (count + g.users.Count > settings.matchSize) continue;
				picked.Add(g);
				count += g.users.Count;
				if (count == settings.matchSize) break;
			}
			if (count < settings.matchSize) return;
			foreach (var g in picked) {
				queue.Remove(g);
				foreach (var u in g.users) u.queued = null;
			}
			MakeRoom(type, picked.SelectMany(g => g.users).ToList());
		}
	}

	void MakeRoom(BattleTypeProto type, List<User> users)
	{
		var room = new Room { id = ++lastRoomId, stage = settings.stageId, type = type };
		var points = Enumerable.Range(1, Math.Max(settings.spawnPoints, users.Count)).OrderBy(i => random.Next()).ToList();
		for (int i = 0; i < users.Count; i++) {
			var u = users[i];
			var p = new RoomPlayer { user = u, spawnPoint = points[i] };
			room.players.Add(p);
			u.room = room;
			u.invitedBy.Clear();
			// Matched players leave their teams, as the client forgets its team on MatchSuccess.
			if (u.team != null) { u.team.members.Clear(); u.team = null; }
			// What the client charges locally on MatchSuccess (AvatarNode.didRecvNotify_matchSuccess).
			if (type == BattleTypeProto.TOURNAMENT) u.coin = Math.Max(0, u.coin - BattlePanel.kTournamentFee);
			else if (u.rankingBattles > 0) { u.rankingBattles--; p.extraAward = true; }
		}
		var props = Tables.SupplyProps();
		for (int id = 1; id <= settings.supplyBoxes && props.Count > 0; id++) {
			int prop = props[random.Next(props.Count)];
			int pile = Tables.Prop.getPileLimit(prop);      // props that stack come several at a time
			int count = pile > 1 ? random.Next(1, Math.Min(pile, 30) + 1) : 1;
			if (id <= settings.boxProps.Length) {
				var given = settings.boxProps[id - 1].Split('x');
				prop = int.Parse(given[0]);
				count = given.Length > 1 ? int.Parse(given[1]) : 1;
			}
			room.boxes.Add(new FetchGameInfoProtoResponse.SupplyBoxInfoProto { boxId = id, prop = new PropInfoProto { propId = prop, propCount = count } });
		}
		room.gas = new Vector3fProto { x = random.Next(-settings.gasRange, settings.gasRange + 1), y = 0, z = random.Next(-settings.gasRange, settings.gasRange + 1) };
		rooms[room.id] = room;
		Console.WriteLine("room {0} made: {1}, stage {2}, players [{3}]", room.id, type, room.stage,
			string.Join(",", room.players.Select(p => p.user.userId + "@SpawnPoint_" + p.spawnPoint)));
		foreach (var p in room.players) {
			var push = new MatchSuccessProtoServerPush { roomId = room.id, sceneId = room.stage, url = settings.ip, tcpPort = settings.roomPort, udpPort = settings.udpPort };
			TcpFront.Push(p.user.game, MessageType.MatchSuccessServerPush, push, string.Format("room {0}, {3} tcp {1} udp {2}", room.id, settings.roomPort, settings.udpPort, settings.ip));
		}
	}
}

public class RoomFront : TcpFront
{
	readonly Matcher matcher;
	public LockstepUdp lockstep;

	public RoomFront(Settings settings, Store store, Matcher matcher) : base("room", settings, store, settings.roomPort)
	{
		this.matcher = matcher;
	}

	/// <summary>The room and player a request names, or nulls.</summary>
	RoomPlayer Player(int roomId, int userId, out Room room)
	{
		matcher.rooms.TryGetValue(roomId, out room);
		var p = room == null ? null : room.Find(userId);
		if (p == null) room = null;
		return p;
	}

	protected override void Handle(Conn conn, CyveraSocketMessage msg)
	{
		Room room;
		switch (msg.messageType) {
		case MessageType.RegisterUserIdRoomChannelRequest: {
			var req = Read<RegisterUserIdRoomChannelProtoRequest>(msg);
			var user = store.FindUser(req.userId);
			var resp = new RegisterUserIdRoomChannelProtoResponse { code = RegisterUserIdRoomChannelProtoResponse.ResponseCode.SUCCESS };
			if (user == null || user.room == null) resp.code = RegisterUserIdRoomChannelProtoResponse.ResponseCode.NOT_IN_ROOM;
			else {
				var p = user.room.Find(user.userId);
				p.conn = conn;
				p.leftAt = DateTime.MinValue;
				conn.user = user;
			}
			Reply(conn, msg, resp, req.userId.ToString(), resp.code + (user != null && user.room != null ? " room " + user.room.id : ""));
			break;
		}
		case MessageType.HeartbeatRoomChannelRequest: {
			var req = Read<HeartbeatRoomChannelProtoRequest>(msg);
			Log(msg.messageType, req.userId.ToString(), "alive");
			break;
		}
		case MessageType.FetchGameInfoRequest: {
			var req = Read<FetchGameInfoProtoRequest>(msg);
			var resp = new FetchGameInfoProtoResponse { code = FetchGameInfoProtoResponse.ResponseCode.SUCCESS, gasStartPos = new Vector3fProto() };
			if (Player(req.roomId, req.userId, out room) == null) resp.code = FetchGameInfoProtoResponse.ResponseCode.ROOM_NOT_FOUND;
			else {
				resp.supplyBoxes.AddRange(room.boxes);
				foreach (var p in room.players) {
					var info = new FetchGameInfoProtoResponse.RoomPlayerInfoProto { userId = p.user.userId, name = p.user.nickname, skin = p.user.skinInUse };
					info.rune.AddRange(p.user.runeSlots);
					resp.spawnInfo.Add(new FetchGameInfoProtoResponse.SpawnPointInfoProto { spawnPointId = p.spawnPoint, roomPlayerInfo = info });
				}
				resp.gasStartPos = room.gas;
			}
			Reply(conn, msg, resp, req.userId.ToString(), room == null ? resp.code.ToString() : string.Format("room {0}: {1} boxes, spawn [{2}], gas ({3},{4})",
				room.id, room.boxes.Count, string.Join(",", room.players.Select(p => p.user.userId + "@" + p.spawnPoint)), room.gas.x, room.gas.z));
			break;
		}
		case MessageType.ReadyForGameRequest: {
			var req = Read<ReadyForGameProtoRequest>(msg);
			var p = Player(req.roomId, req.userId, out room);
			var resp = new ReadyForGameProtoResponse { code = ReadyForGameProtoResponse.ResponseCode.SUCCESS };
			if (p == null) resp.code = ReadyForGameProtoResponse.ResponseCode.ROOM_NOT_FOUND;
			else p.ready = true;
			Reply(conn, msg, resp, req.userId.ToString(), p == null ? resp.code.ToString()
				: string.Format("room {0}: {1}/{2} ready", room.id, room.players.Count(x => x.ready), room.players.Count));
			if (p != null && !room.started && room.players.All(x => x.ready)) lockstep.Begin(room);
			break;
		}
		case MessageType.SwitchToLockstepRequest: {
			var req = Read<SwitchToLockstepTcpProtoRequest>(msg);
			var p = Player(req.roomId, req.userId, out room);
			var resp = new SwitchToLockstepTcpProtoResponse { code = SwitchToLockstepTcpProtoResponse.ResponseCode.SUCCESS };
			if (p == null) resp.code = SwitchToLockstepTcpProtoResponse.ResponseCode.ROOM_NOT_FOUND;
			else p.useTcp = true;
			Reply(conn, msg, resp, req.userId.ToString(), resp.code + (p == null ? "" : ": turns go over the room TCP"));
			break;
		}
		case MessageType.SendLockstepTurnRequest: {
			var req = Read<SendLockstepTurnProtoRequest>(msg);
			var p = Player(req.roomId, req.userId, out room);
			if (p != null) lockstep.Receive(room, p, req);
			break;
		}
		case MessageType.FetchLockstepTurnsRequest: {
			var req = Read<FetchLockstepTurnsProtoRequest>(msg);
			var resp = new FetchLockstepTurnsProtoResponse { code = FetchLockstepTurnsProtoResponse.ResponseCode.SUCCESS };
			if (Player(req.roomId, req.userId, out room) == null) resp.code = FetchLockstepTurnsProtoResponse.ResponseCode.ROOM_NOT_FOUND;
			else {
				int from = Math.Max(0, req.fromIndex);
				int to = Math.Min(room.turns.Count - 1, Math.Max(req.toIndex, from + 100));
				for (int i = from; i <= to; i++) resp.lockstepTurns.Add(room.turns[i]);
			}
			Reply(conn, msg, resp, req.userId.ToString(), string.Format("turns {0}..{1} asked, {2} sent", req.fromIndex, req.toIndex, resp.lockstepTurns.Count));
			break;
		}
		case MessageType.WinGameRequest: {
			var req = Read<WinGameProtoRequest>(msg);
			var p = Player(req.roomId, req.userId, out room);
			var resp = new WinGameProtoResponse { code = WinGameProtoResponse.ResponseCode.SUCCESS };
			if (p == null || p.done) resp.code = WinGameProtoResponse.ResponseCode.ROOM_NOT_FOUND;
			else {
				var a = Settle(room, p, true, 1, req.kill, req.heavy);
				resp.rankAward = a.rank; resp.killAward = a.kill; resp.timeAward = a.time; resp.heavyAward = a.heavy;
				resp.gainExp = a.exp; resp.deltaTrophy = a.trophy;
				resp.coin = p.user.coin; resp.level = p.user.level; resp.exp = p.user.exp; resp.trophy = p.user.trophy;
			}
			Reply(conn, msg, resp, req.userId.ToString(), p == null || resp.code != WinGameProtoResponse.ResponseCode.SUCCESS ? resp.code.ToString()
				: string.Format("rank 1, kill {0}: coin +{1} = {2}, exp +{3} -> lv {4} exp {5}, trophy {6:+0;-0} = {7}", req.kill,
					resp.rankAward + resp.killAward + resp.timeAward + resp.heavyAward, resp.coin, resp.gainExp, resp.level, resp.exp, resp.deltaTrophy, resp.trophy));
			if (room != null) lockstep.CheckOver(room);
			break;
		}
		case MessageType.LoseGameRequest: {
			var req = Read<LoseGameProtoRequest>(msg);
			var p = Player(req.roomId, req.userId, out room);
			var resp = new LoseGameProtoResponse { code = LoseGameProtoResponse.ResponseCode.SUCCESS };
			if (p == null || p.done) resp.code = LoseGameProtoResponse.ResponseCode.ROOM_NOT_FOUND;
			else {
				var a = Settle(room, p, false, room.NextLoserRank, req.kill, req.heavy);
				resp.ranking = p.rank;
				resp.rankAward = a.rank; resp.killAward = a.kill; resp.timeAward = a.time; resp.heavyAward = a.heavy;
				resp.gainExp = a.exp; resp.deltaTrophy = a.trophy;
				resp.coin = p.user.coin; resp.level = p.user.level; resp.exp = p.user.exp; resp.trophy = p.user.trophy;
			}
			Reply(conn, msg, resp, req.userId.ToString(), p == null || resp.code != LoseGameProtoResponse.ResponseCode.SUCCESS ? resp.code.ToString()
				: string.Format("rank {0}, kill {1}: coin +{2} = {3}, exp +{4} -> lv {5} exp {6}, trophy {7:+0;-0} = {8}", resp.ranking, req.kill,
					resp.rankAward + resp.killAward + resp.timeAward + resp.heavyAward, resp.coin, resp.gainExp, resp.level, resp.exp, resp.deltaTrophy, resp.trophy));
			if (room != null) lockstep.CheckOver(room);
			break;
		}
		default:
			Log(msg.messageType, conn.user == null ? "?" : conn.user.userId.ToString(), "not a room-channel request");
			conn.Send(msg.messageType, msg.requestId, null, CyveraSocketMessage.CodeType.InvalidSocketMessageType);
			break;
		}
	}

	protected override void Closed(Conn conn)
	{
		var user = conn.user;
		if (user == null || user.room == null) return;
		var p = user.room.Find(user.userId);
		if (p != null && p.conn == conn) { p.conn = null; p.leftAt = DateTime.Now; }
	}

	struct Awards { public int rank, kill, time, heavy, exp, trophy; }

	/// <summary>The player's result: coins for rank, kills, time alive and carried weight, exp through the Exp table,
	/// trophies in ranking battles; all kept in the profile.</summary>
	Awards Settle(Room room, RoomPlayer p, bool won, int rank, int kill, int heavy)
	{
		int size = room.players.Count;
		int seconds = (int)room.clock.Elapsed.TotalSeconds;
		var a = new Awards {
			rank = 20 * (size - rank + 1) * (room.type == BattleTypeProto.TOURNAMENT || p.extraAward ? 2 : 1),
			kill = 10 * Math.Max(0, kill),
			time = seconds / 10,
			heavy = Math.Max(0, heavy),
			exp = 10 * (size - rank + 1) + 5 * Math.Max(0, kill),
		};
		if (room.type == BattleTypeProto.RANKING) {
			a.trophy = rank == 1 ? 10 + 2 * Math.Max(0, kill) : rank <= (size + 1) / 2 ? 5 : -5;
			if (p.user.trophy + a.trophy < 0) a.trophy = -p.user.trophy;
		}
		p.done = true;
		p.won = won;
		p.rank = rank;
		p.user.coin += a.rank + a.kill + a.time + a.heavy;
		p.user.trophy += a.trophy;
		Tables.GainExp(p.user, a.exp);
		p.user.room = null;
		return a;
	}
}
