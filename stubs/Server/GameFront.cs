// Stand-in for the game's TCP server (the game channel): users, profiles, friends, sign-in, ranking, teams, runes,
// skins, treasure chests, and the way into match making. Every answer is computed from the requests and the store.
using System;
using System.Collections.Generic;
using System.Linq;
using LanreLix;
using MessageType = LanreLix.CyveraSocketMessage.MessageType;
using User = Store.User;

/// <summary>A team: its leader and all its members, the leader included.</summary>
public class Team
{
	public int leader;
	public List<int> members = new List<int>();
}

public class GameFront : TcpFront
{
	public Matcher matcher;
	readonly Random random;

	/// <summary>The sign-in awards of a 7-day round: (prop id, count); signedDays indexes today's.</summary>
	static readonly int[,] signAwards = {
		{ (int)kPropId.coin, 100 }, { (int)kPropId.crystal, 50 }, { (int)kPropId.coin, 200 }, { (int)kPropId.diamond, 10 },
		{ (int)kPropId.crystal, 100 }, { (int)kPropId.coin, 500 }, { (int)kPropId.diamond, 30 },
	};

	public GameFront(Settings settings, Store store, Random random) : base("game", settings, store, settings.gamePort)
	{
		this.random = random;
	}

	/// <summary>The user a request is about: the connection's bound user, else the userId it names.</summary>
	User Me(Conn conn, int userId)
	{
		return conn.user ?? store.FindUser(userId);
	}

	static string Name(User user)
	{
		return user == null ? "?" : user.userId.ToString();
	}

	protected override void Handle(Conn conn, CyveraSocketMessage msg)
	{
		switch (msg.messageType) {
		case MessageType.FetchUserIdRequest: {
			var req = Read<FetchUserIdProtoRequest>(msg);
			var user = store.UserOf(req.account ?? "");
			Reply(conn, msg, new FetchUserIdProtoResponse { code = FetchUserIdProtoResponse.ResponseCode.SUCCESS, userId = user.userId },
				Name(user), "account " + req.account);
			break;
		}
		case MessageType.RegisterUserIdRequest: {
			var req = Read<RegisterUserIdProtoRequest>(msg);
			var user = store.FindUser(req.userId);
			var resp = new RegisterUserIdProtoResponse { code = RegisterUserIdProtoResponse.ResponseCode.SUCCESS };
			if (user == null) resp.code = RegisterUserIdProtoResponse.ResponseCode.USER_NOT_FOUND;
			else {
				if (user.game != null && user.game != conn) user.game.user = null;
				user.game = conn;
				conn.user = user;
			}
			Reply(conn, msg, resp, req.userId.ToString(), resp.code.ToString());
			break;
		}
		case MessageType.HeartbeatRequest: {
			var req = Read<HeartbeatProtoRequest>(msg);
			Log(msg.messageType, req.userId.ToString(), "alive");
			break;
		}
		case MessageType.FetchUserProfileRequest: {
			var req = Read<FetchUserProfileProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new FetchUserProfileProtoResponse { code = FetchUserProfileProtoResponse.ResponseCode.SUCCESS };
			if (user == null) resp.code = FetchUserProfileProtoResponse.ResponseCode.USER_NOT_FOUND;
			else {
				if (user.rankingBattlesDay != DateTime.Today) {
					user.rankingBattlesDay = DateTime.Today;
					user.rankingBattles = Store.RankingBattlesPerDay;
				}
				resp.level = user.level; resp.exp = user.exp;
				resp.coin = user.coin; resp.crystal = user.crystal; resp.diamond = user.diamond;
				resp.trophy = user.trophy; resp.nickname = user.nickname; resp.skinInUse = user.skinInUse;
				resp.ranking = store.RankOf(user);
				var skins = Tables.Skins();
				foreach (int skin in user.skins) if (!skins.Contains(skin)) skins.Add(skin);
				foreach (int skin in skins)
					resp.userSkin.Add(new FetchUserProfileProtoResponse.UserSkinProto { skin = skin, owned = user.skins.Contains(skin) });
				resp.userRune.AddRange(user.runeSlots);
				resp.userRuneStorage.AddRange(Storage(user));
				resp.remainingRankingBattleCount = user.rankingBattles;
				resp.userFriends.AddRange(user.friends);
			}
			Reply(conn, msg, resp, Name(user), user == null ? resp.code.ToString()
				: string.Format("lv {0}, coin {1}, crystal {2}, diamond {3}, trophy {4}, '{5}'", user.level, user.coin, user.crystal, user.diamond, user.trophy, user.nickname));
			break;
		}
		case MessageType.ChangeNicknameRequest: {
			var req = Read<ChangeNicknameProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new ChangeNicknameProtoResponse { code = ChangeNicknameProtoResponse.ResponseCode.SUCCESS };
			string name = (req.nickname ?? "").Trim();
			var other = store.FindByNickname(name);
			if (user == null || name.Length == 0 || name.Length > 16) resp.code = ChangeNicknameProtoResponse.ResponseCode.INVALID_NICKNAME;
			else if (other != null && other != user) resp.code = ChangeNicknameProtoResponse.ResponseCode.NICKNAME_TAKEN;
			else user.nickname = name;
			Reply(conn, msg, resp, Name(user), resp.code + " '" + name + "'");
			break;
		}

		// ---- sign-in
		case MessageType.FetchUserSignListRequest: {
			var req = Read<FetchUserSignListProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new FetchUserSignListProtoResponse { code = FetchUserSignListProtoResponse.ResponseCode.SUCCESS };
			if (user != null) {
				resp.signedToday = user.lastSign.Date == DateTime.Today;
				if (!resp.signedToday && user.signedDays >= signAwards.GetLength(0)) user.signedDays = 0;
				resp.signedDays = user.signedDays;
			}
			for (int i = 0; i < signAwards.GetLength(0); i++)
				resp.signAward.Add(new FetchUserSignListProtoResponse.SignAwardProto { propType = signAwards[i, 0], propCount = signAwards[i, 1] });
			Reply(conn, msg, resp, Name(user), string.Format("signed today {0}, days {1}", resp.signedToday, resp.signedDays));
			break;
		}
		case MessageType.SignRequest: {
			var req = Read<SignProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new SignProtoResponse { code = SignProtoResponse.ResponseCode.SUCCESS };
			string result;
			if (user == null || user.lastSign.Date == DateTime.Today) {
				resp.code = SignProtoResponse.ResponseCode.ALREADY_SIGNED;
				result = resp.code.ToString();
			} else {
				if (user.signedDays >= signAwards.GetLength(0)) user.signedDays = 0;
				int prop = signAwards[user.signedDays, 0], count = signAwards[user.signedDays, 1];
				Obtain(user, prop, count);
				user.signedDays++;
				user.lastSign = DateTime.Now;
				result = string.Format("day {0}: +{1} of {2}", user.signedDays, count, prop);
			}
			if (user != null) { resp.coin = user.coin; resp.crystal = user.crystal; resp.diamond = user.diamond; }
			Reply(conn, msg, resp, Name(user), result);
			break;
		}

		// ---- players and friends
		case MessageType.FetchPlayerInfoRequest: {
			var req = Read<FetchPlayerInfoProtoRequest>(msg);
			var other = store.FindUser(req.playerId);
			var resp = new FetchPlayerInfoProtoResponse { code = FetchPlayerInfoProtoResponse.ResponseCode.SUCCESS };
			if (other == null) resp.code = FetchPlayerInfoProtoResponse.ResponseCode.PLAYER_NOT_FOUND;
			else resp.playerInfo = Info(other);
			Reply(conn, msg, resp, Name(Me(conn, req.userId)), "player " + req.playerId + " " + resp.code);
			break;
		}
		case MessageType.FetchPlayerInfoListRequest: {
			var req = Read<FetchPlayerInfoListProtoRequest>(msg);
			var resp = new FetchPlayerInfoListProtoResponse { code = FetchPlayerInfoListProtoResponse.ResponseCode.SUCCESS };
			foreach (int id in req.playerId) {
				var other = store.FindUser(id);
				if (other != null) resp.playerInfo.Add(Info(other));
			}
			Reply(conn, msg, resp, Name(Me(conn, req.userId)), "players [" + string.Join(",", req.playerId) + "] -> " + resp.playerInfo.Count);
			break;
		}
		case MessageType.FetchUserRankingListRequest: {
			var req = Read<FetchUserRankingListProtoRequest>(msg);
			var resp = new FetchUserRankingListProtoResponse { code = FetchUserRankingListProtoResponse.ResponseCode.SUCCESS };
			resp.playerRanking.AddRange(store.Ranking().Take(100).Select(u => u.userId));
			Reply(conn, msg, resp, Name(Me(conn, req.userId)), "[" + string.Join(",", resp.playerRanking) + "]");
			break;
		}
		case MessageType.AddUserFriendRequest: {
			var req = Read<AddUserFriendProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var other = req.friendId > 0 ? store.FindUser(req.friendId) : store.FindByNickname((req.friendNickname ?? "").Trim());
			var resp = new AddUserFriendProtoResponse { code = AddUserFriendProtoResponse.ResponseCode.SUCCESS };
			if (user == null || other == null || other == user) resp.code = AddUserFriendProtoResponse.ResponseCode.PLAYER_NOT_FOUND;
			else if (user.friends.Contains(other.userId)) resp.code = AddUserFriendProtoResponse.ResponseCode.ALREADY_FRIEND;
			else {
				user.friends.Add(other.userId);
				if (!other.friends.Contains(user.userId)) other.friends.Add(user.userId);
				resp.friendId = other.userId;
			}
			Reply(conn, msg, resp, Name(user), string.Format("{0} -> {1}", req.friendId > 0 ? req.friendId.ToString() : "'" + req.friendNickname + "'",
				resp.code == AddUserFriendProtoResponse.ResponseCode.SUCCESS ? "friend " + resp.friendId : resp.code.ToString()));
			break;
		}
		case MessageType.RemoveUserFriendRequest: {
			var req = Read<RemoveUserFriendProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new RemoveUserFriendProtoResponse { code = RemoveUserFriendProtoResponse.ResponseCode.SUCCESS };
			if (user == null || !user.friends.Remove(req.friendId)) resp.code = RemoveUserFriendProtoResponse.ResponseCode.NOT_FRIEND;
			else store.FindUser(req.friendId)?.friends.Remove(user.userId);
			Reply(conn, msg, resp, Name(user), "friend " + req.friendId + " " + resp.code);
			break;
		}

		// ---- teams
		case MessageType.FetchTeamInfoRequest: {
			var req = Read<FetchTeamInfoProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new FetchTeamInfoProtoResponse { code = FetchTeamInfoProtoResponse.ResponseCode.SUCCESS };
			if (user != null && user.team != null) {
				resp.leader = user.team.leader;
				resp.member.AddRange(user.team.members);
			}
			resp.status = user != null && user.queued != null ? FetchTeamInfoProtoResponse.TeamStatusProto.IN_MATCH : FetchTeamInfoProtoResponse.TeamStatusProto.READY;
			resp.battleType = user != null && user.queued != null ? user.queued.type : BattleTypeProto.RANKING;
			Reply(conn, msg, resp, Name(user), string.Format("leader {0}, members [{1}], {2}", resp.leader, string.Join(",", resp.member), resp.status));
			break;
		}
		case MessageType.InvitePlayerIntoTeamRequest: {
			var req = Read<InvitePlayerIntoTeamProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var invitee = store.FindUser(req.invitee);
			var resp = new InvitePlayerIntoTeamProtoResponse { code = InvitePlayerIntoTeamProtoResponse.ResponseCode.SUCCESS };
			if (user == null || invitee == null || invitee == user) resp.code = InvitePlayerIntoTeamProtoResponse.ResponseCode.PLAYER_NOT_FOUND;
			else if (user.team != null && user.team.leader != user.userId) resp.code = InvitePlayerIntoTeamProtoResponse.ResponseCode.NONE;
			else if (user.team != null && user.team.members.Contains(invitee.userId)) resp.code = InvitePlayerIntoTeamProtoResponse.ResponseCode.NONE;
			else if (!invitee.online || invitee.room != null) resp.code = InvitePlayerIntoTeamProtoResponse.ResponseCode.PLAYER_OFFLINE;
			else if ((user.team == null ? 1 : user.team.members.Count) >= settings.teamSize) resp.code = InvitePlayerIntoTeamProtoResponse.ResponseCode.TEAM_FULL;
			Reply(conn, msg, resp, Name(user), "invitee " + req.invitee + " " + resp.code);
			if (resp.code == InvitePlayerIntoTeamProtoResponse.ResponseCode.SUCCESS) {
				invitee.invitedBy.Add(user.userId);
				Push(invitee.game, MessageType.InviteIntoTeamServerPush, new InviteIntoTeamProtoServerPush { inviter = user.userId }, "inviter " + user.userId);
			}
			break;
		}
		case MessageType.AcceptInvitationRequest: {
			var req = Read<AcceptInvitationProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var inviter = store.FindUser(req.inviter);
			var resp = new AcceptInvitationProtoResponse { code = AcceptInvitationProtoResponse.ResponseCode.SUCCESS };
			if (user == null || inviter == null || !user.invitedBy.Contains(inviter.userId) || !inviter.online
				|| inviter.queued != null || inviter.room != null || (inviter.team != null && inviter.team.leader != inviter.userId))
				resp.code = AcceptInvitationProtoResponse.ResponseCode.TEAM_NOT_FOUND;
			else if (inviter.team != null && inviter.team.members.Count >= settings.teamSize)
				resp.code = AcceptInvitationProtoResponse.ResponseCode.TEAM_FULL;
			if (user != null && inviter != null) user.invitedBy.Remove(inviter.userId);
			if (resp.code == AcceptInvitationProtoResponse.ResponseCode.SUCCESS) {
				if (user.team != null) Leave(user);
				if (user.queued != null) matcher.Cancel(user.queued, "joined a team");
				if (inviter.team == null) {
					inviter.team = new Team { leader = inviter.userId };
					inviter.team.members.Add(inviter.userId);
				}
				inviter.team.members.Add(user.userId);
				user.team = inviter.team;
			}
			Reply(conn, msg, resp, Name(user), "inviter " + req.inviter + " " + resp.code);
			if (resp.code == AcceptInvitationProtoResponse.ResponseCode.SUCCESS) PushTeam(user.team);
			break;
		}
		case MessageType.QuitTeamRequest: {
			var req = Read<QuitTeamProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new QuitTeamProtoResponse { code = QuitTeamProtoResponse.ResponseCode.SUCCESS };
			if (user == null || user.team == null) resp.code = QuitTeamProtoResponse.ResponseCode.NOT_IN_TEAM;
			Reply(conn, msg, resp, Name(user), resp.code.ToString());
			if (resp.code == QuitTeamProtoResponse.ResponseCode.SUCCESS) Leave(user);
			break;
		}
		case MessageType.KickTeamMemberRequest: {
			var req = Read<KickTeamMemberProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var member = store.FindUser(req.member);
			var resp = new KickTeamMemberProtoResponse { code = KickTeamMemberProtoResponse.ResponseCode.SUCCESS };
			if (user == null || user.team == null || user.team.leader != user.userId) resp.code = KickTeamMemberProtoResponse.ResponseCode.NOT_TEAM_LEADER;
			else if (member == null || member == user || member.team != user.team) resp.code = KickTeamMemberProtoResponse.ResponseCode.NOT_IN_TEAM;
			Reply(conn, msg, resp, Name(user), "member " + req.member + " " + resp.code);
			if (resp.code == KickTeamMemberProtoResponse.ResponseCode.SUCCESS) {
				Leave(member);
				Push(member.game, MessageType.TeamInfoServerPush, new TeamInfoProtoServerPush { leader = 0 }, "kicked, no team");
			}
			break;
		}

		// ---- match making (RoomFront.cs)
		case MessageType.StartMatchV2Request: {
			var req = Read<StartMatchV2ProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new StartMatchV2ProtoResponse { code = StartMatchV2ProtoResponse.ResponseCode.SUCCESS };
			if (user == null) resp.code = StartMatchV2ProtoResponse.ResponseCode.NONE;
			else if (user.team != null && user.team.leader != user.userId) resp.code = StartMatchV2ProtoResponse.ResponseCode.NOT_TEAM_LEADER;
			else if (user.queued != null) resp.code = StartMatchV2ProtoResponse.ResponseCode.ALREADY_IN_MATCH_QUEUE;
			Reply(conn, msg, resp, Name(user), req.battleType + " " + resp.code);
			if (resp.code == StartMatchV2ProtoResponse.ResponseCode.SUCCESS)
				matcher.Queue(user, req.battleType == BattleTypeProto.TOURNAMENT ? BattleTypeProto.TOURNAMENT : BattleTypeProto.RANKING);
			break;
		}
		case MessageType.CancelMatchRequest: {
			var req = Read<CancelMatchProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new CancelMatchProtoResponse { code = CancelMatchProtoResponse.ResponseCode.SUCCESS };
			if (user == null || user.queued == null) resp.code = CancelMatchProtoResponse.ResponseCode.NOT_IN_MATCH_QUEUE;
			else if (user.queued.leader != user) resp.code = CancelMatchProtoResponse.ResponseCode.NONE;
			Reply(conn, msg, resp, Name(user), resp.code.ToString());
			if (resp.code == CancelMatchProtoResponse.ResponseCode.SUCCESS) matcher.Cancel(user.queued, null);
			break;
		}

		// ---- skins
		case MessageType.ChangeUserSkinRequest: {
			var req = Read<ChangeUserSkinProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new ChangeUserSkinProtoResponse { code = ChangeUserSkinProtoResponse.ResponseCode.SUCCESS };
			if (user == null || !user.skins.Contains(req.skinId)) resp.code = ChangeUserSkinProtoResponse.ResponseCode.SKIN_NOT_OWNED;
			else user.skinInUse = req.skinId;
			Reply(conn, msg, resp, Name(user), "skin " + req.skinId + " " + resp.code);
			break;
		}
		case MessageType.UnlockUserSkinRequest: {
			var req = Read<UnlockUserSkinProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new UnlockUserSkinProtoResponse { code = UnlockUserSkinProtoResponse.ResponseCode.SUCCESS };
			var type = Tables.Skin.getUnlockMoneyType(req.skinId);
			int price = Tables.Skin.getUnlockPrice(req.skinId);
			if (user == null || Tables.Skin.getDataInfo(req.skinId) == null || !Tables.Skin.canBuy(req.skinId)) resp.code = UnlockUserSkinProtoResponse.ResponseCode.NONE;
			else if (user.skins.Contains(req.skinId)) resp.code = UnlockUserSkinProtoResponse.ResponseCode.ALREADY_OWNED;
			else if (!Pay(user, type, price)) resp.code = UnlockUserSkinProtoResponse.ResponseCode.NOT_ENOUGH_COIN;
			else user.skins.Add(req.skinId);
			if (user != null) resp.coin = user.coin;
			Reply(conn, msg, resp, Name(user), string.Format("skin {0} for {1} {2}: {3}", req.skinId, price, type, resp.code));
			break;
		}

		// ---- runes
		case MessageType.ChangeUserRuneRequest: {
			var req = Read<ChangeUserRuneProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new ChangeUserRuneProtoResponse { code = ChangeUserRuneProtoResponse.ResponseCode.SUCCESS };
			if (user == null || req.slot < 1 || req.slot > user.runeSlots.Length) resp.code = ChangeUserRuneProtoResponse.ResponseCode.INVALID_SLOT;
			else if (req.runeId != 0 && user.runeCount(req.runeId) <= 0) resp.code = ChangeUserRuneProtoResponse.ResponseCode.RUNE_NOT_OWNED;
			else if (req.runeId != 0 && user.level < Tables.Rune.getDemandLv(req.runeId)) resp.code = ChangeUserRuneProtoResponse.ResponseCode.NONE;
			else {
				int old = user.runeSlots[req.slot - 1];
				if (old != 0) user.addRunes(old, 1);
				if (req.runeId != 0) user.addRunes(req.runeId, -1);
				user.runeSlots[req.slot - 1] = req.runeId;
			}
			Reply(conn, msg, resp, Name(user), string.Format("slot {0} <- rune {1}: {2}{3}", req.slot, req.runeId, resp.code,
				user == null ? "" : ", slots [" + string.Join(",", user.runeSlots) + "]"));
			break;
		}
		case MessageType.ComposeUserRuneRequest: {
			var req = Read<ComposeUserRuneProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new ComposeUserRuneProtoResponse { code = ComposeUserRuneProtoResponse.ResponseCode.SUCCESS };
			int price = Tables.Rune.getUpgradePrice(req.runeId);
			if (user == null || user.runeCount(req.runeId) <= 0) resp.code = ComposeUserRuneProtoResponse.ResponseCode.RUNE_NOT_OWNED;
			else if (Tables.Rune.getLv(req.runeId) >= 5 || Tables.Rune.getDataInfo(req.runeId + 1) == null) resp.code = ComposeUserRuneProtoResponse.ResponseCode.MAX_LEVEL;
			else if (user.crystal < price) resp.code = ComposeUserRuneProtoResponse.ResponseCode.NOT_ENOUGH_CRYSTAL;
			else {
				user.crystal -= price;
				user.addRunes(req.runeId, -1);
				user.addRunes(req.runeId + 1, 1);
			}
			if (user != null) resp.crystal = user.crystal;
			Reply(conn, msg, resp, Name(user), string.Format("rune {0} -> {1} for {2} crystal: {3}", req.runeId, req.runeId + 1, price, resp.code));
			break;
		}
		case MessageType.DecomposeUserRuneRequest: {
			var req = Read<DecomposeUserRuneProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new DecomposeUserRuneProtoResponse { code = DecomposeUserRuneProtoResponse.ResponseCode.SUCCESS };
			int gain = Tables.Rune.getDecomposePrice(req.runeId);
			if (user == null || user.runeCount(req.runeId) <= 0) resp.code = DecomposeUserRuneProtoResponse.ResponseCode.RUNE_NOT_OWNED;
			else {
				user.addRunes(req.runeId, -1);
				user.crystal += gain;
			}
			if (user != null) resp.crystal = user.crystal;
			Reply(conn, msg, resp, Name(user), string.Format("rune {0} for +{1} crystal: {2}", req.runeId, gain, resp.code));
			break;
		}

		// ---- shop
		case MessageType.OpenTreasureRequest: {
			var req = Read<OpenTreasureProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new OpenTreasureProtoResponse { code = OpenTreasureProtoResponse.ResponseCode.SUCCESS };
			int rank = Tables.Treasures().IndexOf(req.type) + 1;          // the n-th chest of the table gives n runes
			var type = Tables.Treasure.getMoneyType(req.type);
			int price = Tables.Treasure.getPrice(req.type);
			if (user == null || rank == 0) resp.code = OpenTreasureProtoResponse.ResponseCode.NONE;
			else if (!Pay(user, type, price))
				resp.code = type == kMoneyType.diamond ? OpenTreasureProtoResponse.ResponseCode.NOT_ENOUGH_DIAMOND : OpenTreasureProtoResponse.ResponseCode.NOT_ENOUGH_COIN;
			else {
				resp.awardCoin = random.Next(50, 201) * rank;
				user.coin += resp.awardCoin;
				var runes = Tables.RunesUpToLevel(rank);
				for (int i = 0; i < rank && runes.Count > 0; i++) {
					int rune = runes[random.Next(runes.Count)];
					resp.awardRune.Add(rune);
					user.addRunes(rune, 1);
				}
				resp.userRuneStorage.AddRange(Storage(user));
			}
			if (user != null) { resp.coin = user.coin; resp.diamond = user.diamond; }
			Reply(conn, msg, resp, Name(user), string.Format("chest {0} for {1} {2}: {3}{4}", req.type, price, type, resp.code,
				resp.code == OpenTreasureProtoResponse.ResponseCode.SUCCESS ? string.Format(", +{0} coin, runes [{1}]", resp.awardCoin, string.Join(",", resp.awardRune)) : ""));
			break;
		}
		case MessageType.InAppPurchaseRequest: {
			// The receipt is the store's: its transaction is the one sent and its product (after the product prefix) names
			// the diamonds; a transaction is credited once.
			var req = Read<InAppPurchaseProtoRequest>(msg);
			var user = Me(conn, req.userId);
			var resp = new InAppPurchaseProtoResponse { code = InAppPurchaseProtoResponse.ResponseCode.SUCCESS };
			string product = ReceiptField(req.receipt, "ProductID");
			int id, diamonds = 0;
			if (ReceiptField(req.receipt, "TransactionID") == req.transactionId && product.StartsWith(IapController.kProductIdPrefix)
				&& int.TryParse(IapController.getSubId(product), out id)) diamonds = IapDiamondManager.sharedManager().getDiamondReward(id);
			if (user == null || diamonds == 0) resp.code = InAppPurchaseProtoResponse.ResponseCode.INVALID_RECEIPT;
			else if (!store.creditedTransactions.Add(req.transactionId)) resp.code = InAppPurchaseProtoResponse.ResponseCode.TRANSACTION_USED;
			else user.diamond += diamonds;
			Reply(conn, msg, resp, Name(user), string.Format("transaction {0} for {1}: {2}{3}", req.transactionId, product, resp.code,
				resp.code == InAppPurchaseProtoResponse.ResponseCode.SUCCESS ? string.Format(", +{0} diamond = {1}", diamonds, user.diamond) : ""));
			break;
		}
		default:
			Log(msg.messageType, Name(conn.user), "not a game-channel request");
			conn.Send(msg.messageType, msg.requestId, null, CyveraSocketMessage.CodeType.InvalidSocketMessageType);
			break;
		}
	}

	/// <summary>A text field of a store receipt (JSON), or "" when it has none.</summary>
	static string ReceiptField(string receipt, string key)
	{
		return System.Text.RegularExpressions.Regex.Match(receipt ?? "", "\"" + key + "\":\"([^\"]*)\"").Groups[1].Value;
	}

	protected override void Closed(Conn conn)
	{
		var user = conn.user;
		if (user == null || user.game != conn) return;
		user.game = null;
		user.invitedBy.Clear();
		if (user.queued != null) matcher.Cancel(user.queued, "user " + user.userId + " went offline");
	}

	List<UserRuneStorageProto> Storage(User user)
	{
		return user.runeStorage.Select(p => new UserRuneStorageProto { rune = p.Key, count = p.Value }).ToList();
	}

	PlayerInfoProto Info(User user)
	{
		return new PlayerInfoProto {
			userId = user.userId, level = user.level, trophy = user.trophy, nickname = user.nickname,
			skinInUse = user.skinInUse, ranking = store.RankOf(user), online = user.online
		};
	}

	/// <summary>Takes the price in its money type; false (and nothing taken) when the user has too little.</summary>
	static bool Pay(User user, kMoneyType type, int price)
	{
		switch (type) {
		case kMoneyType.crystal: if (user.crystal < price) return false; user.crystal -= price; return true;
		case kMoneyType.diamond: if (user.diamond < price) return false; user.diamond -= price; return true;
		default: if (user.coin < price) return false; user.coin -= price; return true;
		}
	}

	/// <summary>Adds a prop to the profile as the client's UserData.obtainProp does: money, or a rune into storage.</summary>
	static void Obtain(User user, int propId, int count)
	{
		if (new PropInfo(propId, count).isRune()) user.addRunes(propId, count);
		else if (propId == (int)kPropId.coin) user.coin += count;
		else if (propId == (int)kPropId.crystal) user.crystal += count;
		else if (propId == (int)kPropId.diamond) user.diamond += count;
	}

	/// <summary>The user leaves the team; a team left with one member ends. The others get TeamInfo pushes.</summary>
	public void Leave(User user)
	{
		var team = user.team;
		if (team == null) return;
		if (user.queued != null) matcher.Cancel(user.queued, "user " + user.userId + " left the team");
		team.members.Remove(user.userId);
		user.team = null;
		if (team.members.Count < 2) {
			foreach (int id in team.members) {
				var last = store.FindUser(id);
				last.team = null;
				Push(last.game, MessageType.TeamInfoServerPush, new TeamInfoProtoServerPush { leader = 0 }, "team ended");
			}
			team.members.Clear();
			return;
		}
		if (team.leader == user.userId) team.leader = team.members[0];
		PushTeam(team);
	}

	public void PushTeam(Team team)
	{
		foreach (int id in team.members) {
			var push = new TeamInfoProtoServerPush { leader = team.leader };
			push.member.AddRange(team.members);
			Push(store.FindUser(id).game, MessageType.TeamInfoServerPush, push, string.Format("leader {0}, members [{1}]", team.leader, string.Join(",", team.members)));
		}
	}
}
