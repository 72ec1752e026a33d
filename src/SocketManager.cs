/*
 * Routes the client's network traffic through one shared instance: it builds protocol request
 * objects from the current user and app state, sends them over a game TCP channel, a room TCP
 * channel or a lockstep UDP channel, and turns decoded replies into string-keyed Hashtables or
 * NotificationCenter posts. Most public send methods pair with a private handler that responseDict
 * maps by reply message type, and the static constructor fills that table once, binding every
 * handler to the singleton. Lockstep turn pushes are written into LockStepController's receive
 * buffer under its lock. The controller's useTcp flag decides whether turns travel on roomChannel
 * or lockstepChannel, in both directions.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using LanreLix;

/// <summary>
/// Socket manager.
/// 网络通信管理器
/// </summary>
[Serializable]
public sealed class SocketManager
{
    /// <summary>
    /// Signature every entry in responseDict must match: the raw message bytes plus the request id,
    /// so a handler can decode the body itself and, for replies, match it to the pending request.
    /// </summary>
    public delegate void ResponseHandler(byte[] buffer, int requestId);

    /// <summary>
    /// Identifies each of the three channels; each channel field below receives its own value at
    /// construction.
    /// </summary>
    public enum kChannel
    {
        game,
        room,
        lockstep,
    }
    
    /// <summary>
    /// Built by the static field initializer, which runs before the static constructor body, so
    /// initResponseDict below always has an instance to fill.
    /// </summary>
    private static readonly SocketManager _singleton = new SocketManager();

    /// <summary>
    /// Starts as an empty dictionary from the instance initializer; initResponseDict replaces it
    /// with the populated table, so code that reads it after type initialization sees the full
    /// mapping.
    /// </summary>
    public Dictionary<CyveraSocketMessage.MessageType, ResponseHandler> responseDict = new Dictionary<CyveraSocketMessage.MessageType, ResponseHandler>();

    /// <summary>
    /// TCP channel for account, profile, economy, friend, team and matchmaking traffic.
    /// </summary>
    public TcpChannel gameChannel = new TcpChannel(SocketManager.kChannel.game);

    /// <summary>
    /// TCP channel for in-room traffic: game info, ready, results, turn fetches and, when useTcp is
    /// set, the lockstep turns themselves.
    /// </summary>
    public TcpChannel roomChannel = new TcpChannel(SocketManager.kChannel.room);

    /// <summary>
    /// UDP channel for lockstep turns when useTcp is off, the hello message and the ping query
    /// reply.
    /// </summary>
    public UdpChannel lockstepChannel = new UdpChannel(SocketManager.kChannel.lockstep);

    public SocketManager()
    {
    }

    static SocketManager()
    {
        // Runs once, before the first access to any static member, so the handler table is
        // complete by the time sharedManager returns.
        _singleton.initResponseDict();
    }

    /// <summary>
    /// Gets the shared instance of this <see cref="SocketManager"/> class.
    /// </summary>
    /// <returns>The shared instance.</returns>
    public static SocketManager sharedManager()
    {
        // Returns the same instance on every call; the static constructor has already filled its
        // handler table.
        return _singleton;
    }

    SocketChannel getChannel(kChannel channelId)
    {
        // Starts from gameChannel so that any kChannel value other than room, including one
        // outside the switch, yields gameChannel; this method never returns lockstepChannel.
        SocketChannel channel = gameChannel;
        switch(channelId)
        {
            case kChannel.game:
                channel = gameChannel; break;
            case kChannel.room:
                channel = roomChannel; break;
            default:
                break;
        }

        return channel;
    }

    /// <summary>
    /// Adds every byte as an unsigned value from 0 to 255, for example {1, 2, 255} gives 258; an
    /// empty array gives 0, and in an unchecked context an array longer than about 8.4 million
    /// bytes of 255 can wrap past int.MaxValue.
    /// </summary>
    int doCheckSum(byte[] data)
    {
        int result = 0;
        for(int i = 0; i < data.Length; i++)
        {
            result += data[i];
        }

        return result;
    }

    public void onLogout()
    {
        // Only the two TCP channels are told about logout; lockstepChannel keeps whatever state it
        // has.
        gameChannel.onLogout();
        roomChannel.onLogout();
    }

    // lockstep related
    #region sendLockStepTurn =====================================

    public void sendLockStepTurn(int roomId, LockStepTurn turn, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        // Packs one turn: each command is serialized with makeBytes and appended in cmdList order,
        // so the receiver's explainBytes sees commands in the same order they were queued.
        SendLockstepTurnProtoRequest request = new SendLockstepTurnProtoRequest();
        request.userId = UserData.current.userId;
        request.roomId = roomId;
        request.turnIdx = turn.turnIdx;

        foreach (LockStepCmd cmd in turn.cmdList)
        {

            request.command.Add(cmd.makeBytes());
        }

        // The same useTcp flag is read again in serverPush_LockStepTurn, so sending and receiving
        // of turns always use the same transport for a given controller state.
        if(LockStepController.current.useTcp)
        {
            // Over TCP the turn goes out with sendNoResponseMsg on roomChannel; over UDP it goes
            // out with sendNoAckMsg on lockstepChannel.
            roomChannel.sendNoResponseMsg<SendLockstepTurnProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.SendLockstepTurnRequest, request);
        }
        else
        {
            lockstepChannel.sendNoAckMsg<SendLockstepTurnProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.SendLockstepTurnRequest, request);
        }
    }

    /// <summary>
    /// Handles a pushed lockstep turn; it is registered under LockstepTurnServerPush and may run
    /// while no lockstep session exists, hence the guard below.
    /// </summary>
    void serverPush_LockStepTurn(byte[] buffer, int requestId)
    {
        // safe guard
        if (null == LockStepController.current)
        {
            return;
        }

        LockstepTurnProtoServerPush response = null;
        // The decoding channel follows useTcp so the push is parsed by the channel that carries
        // turns in the current mode.
        if (LockStepController.current.useTcp)
        {
            response = roomChannel.explainServerPushMsg<LockstepTurnProtoServerPush>(buffer);
        }
        else
        {
            response = lockstepChannel.explainServerPushMsg<LockstepTurnProtoServerPush>(buffer);
        }

        // A null result from explainServerPushMsg means the buffer did not yield a message, and
        // the push is dropped without touching the buffer.
        if (response != null)
        {
            LockStepTurn turn = protoToLockStepTurn(response.lockstepTurn);

            // recvBuffer is shared with LockStepController, so the write happens only while
            // holding its recvBufferLock.
            lock (LockStepController.current.recvBufferLock)
            {
                // Turns older than the one being played are discarded; for example with
                // playTurnIdx 10, turn 9 is ignored while turns 10 and 12 are stored, replacing
                // any earlier copy already held at that index.
                if (turn.turnIdx >= LockStepController.current.playTurnIdx)
                {
                    // overwrite
                    LockStepController.current.recvBuffer[turn.turnIdx] = turn;
                }
            }
        }
    }

    /// <summary>
    /// Handles NotifySendDelayServerPush; unlike the turn push it always decodes with roomChannel,
    /// whatever useTcp says.
    /// </summary>
    void serverPush_LockStepSendTurnIdxAlign(byte[] buffer, int requestId)
    {
        Debug.Log("serverPush_LockStepSendTurnIdxAlign");

        // when to align turn
        // 1. when arrive lockstep server from room server (actully every time)
        // 2. room server says need align
        // 3. got more turns than expected

        NotifySendDelayProtoServerPush response = roomChannel.explainServerPushMsg<NotifySendDelayProtoServerPush>(buffer);
        if (response != null)
        {
            // Hands the server's current turn index to the controller, which realigns its own send
            // turn index from it.
            LockStepController.current.alignSendTurn(response.currentServerTurnIdx);
        }
    }
    #endregion

    #region fetchLockStepTurns ===================================

    /// <summary>
    /// Asks the room server for turns from fromIdx to toIdx; both bounds are sent exactly as given.
    /// </summary>
    public void fetchLockStepTurns(int roomId, int fromIdx, int toIdx, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        FetchLockstepTurnsProtoRequest request = new FetchLockstepTurnsProtoRequest();
        request.userId = UserData.current.userId;
        request.roomId = roomId;
        request.fromIndex = fromIdx;
        request.toIndex = toIdx;

        roomChannel.sendMsg<FetchLockstepTurnsProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.FetchLockstepTurnsRequest, request, false, false, success, failure);
    }

    /// <summary>
    /// Registered under FetchLockstepTurnsResponse; each returned proto is converted with
    /// protoToLockStepTurn.
    /// </summary>
    void didFetchLockStepTurns(byte[] buffer, int requestId)
    {
        roomChannel.explainTcpResponse<FetchLockstepTurnsProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();

                // The list keeps the server's order and is empty, never null, when the response
                // carries no turns; callers read it under the "turnList" key.
                List<LockStepTurn> turnList = new List<LockStepTurn>();
                if(null != response.lockstepTurns)
                {
                    for(int i = 0; i < response.lockstepTurns.Count; i++)
                    {
                        LockstepTurnProto proto = response.lockstepTurns[i];
                        LockStepTurn turn = protoToLockStepTurn(proto);
                        turnList.Add(turn);
                    }
                }
                hashtable["turnList"] = turnList;

                return hashtable;
            }
        );
    }
    #endregion

    #region switchToLockStepChannel ==============================

    /// <summary>
    /// Asks the room server to carry lockstep traffic over TCP for this room.
    /// </summary>
    public void switchToLockStepTcp(int roomId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        SwitchToLockstepTcpProtoRequest request = new SwitchToLockstepTcpProtoRequest();
        request.userId = UserData.current.userId;
        request.roomId = roomId;

        roomChannel.sendMsg<SwitchToLockstepTcpProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.SwitchToLockstepRequest, request, false, true, success, failure);
    }

    void didSwitchToLockStepTcp(byte[] buffer, int requestId)
    {
        // The reply carries nothing the client uses, so the mapper returns an empty Hashtable.
        roomChannel.explainTcpResponse<SwitchToLockstepTcpProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();

                return hashtable;
            }
        );
    }
    #endregion

 
    #region sendHeartbeat_roomChannel ============================

    /// <summary>
    /// Keep-alive on the room channel, sent without waiting for a reply.
    /// </summary>
    public void sendHeartbeat_roomChannel()
    {
        HeartbeatRoomChannelProtoRequest request = new HeartbeatRoomChannelProtoRequest();
        request.userId = UserData.current.userId;

        roomChannel.sendNoResponseMsg<HeartbeatRoomChannelProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.HeartbeatRoomChannelRequest, request);
    }

    /// <summary>
    /// Registered under HeartbeatRoomChannelResponse so the reply has a handler; it is ignored.
    /// </summary>
    void didSendHeartbeat_roomChannel(byte[] buffer, int requestId)
    {
        // do nothing
    }
    #endregion

    #region bindUser_roomChannel =================================

    /// <summary>
    /// Registers the current user id and device id on the room channel.
    /// </summary>
    public void bindUser_roomChannel(System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        RegisterUserIdRoomChannelProtoRequest request = new RegisterUserIdRoomChannelProtoRequest();
        request.userId = UserData.current.userId;
        request.deviceId = AppDelegate.current.deviceId;

        roomChannel.sendMsg<RegisterUserIdRoomChannelProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.RegisterUserIdRoomChannelRequest, request, false, true, success, failure);
    }

    void didBindUser_roomChannel(byte[] buffer, int requestId)
    {
        // Passes null instead of a mapper, so no Hashtable is built from this reply.
        roomChannel.explainTcpResponse<RegisterUserIdRoomChannelProtoResponse>(buffer, requestId, null);
    }
    #endregion

    #region serverQuery_ping ====================================

    /// <summary>
    /// Registered under PingServerQueryRequest: the lockstep server sends a query and this handler
    /// answers it immediately.
    /// </summary>
    void serverQuery_ping(byte[] buffer, int requestId)
    {
        PingServerQueryProtoRequest request = lockstepChannel.explainServerPushMsg<PingServerQueryProtoRequest>(buffer);
        if (request == null)
        {
            return;
        }

        // The reply echoes queryStartTime unchanged and adds the user id and the room id taken
        // from MainSceneController.
        PingServerQueryProtoResponse response = new PingServerQueryProtoResponse();
        response.userId = UserData.current.userId; 
        response.roomId = MainSceneController.current.roomId;
        response.queryStartTime = request.queryStartTime;

        // Sent without acknowledgement on the same UDP channel the query came in on.
        lockstepChannel.sendNoAckMsg<PingServerQueryProtoResponse>(CyveraSocketMessage.MessageType.PingServerQueryResponse, response);
    }
    #endregion

    #region sendHelloToLockstepServer ============================

    /// <summary>
    /// Introduces the user and room to the lockstep server; this UdpChannel.sendMsg overload takes
    /// parameterless success and failure callbacks rather than Hashtable ones.
    /// </summary>
    public void sendHelloToLockstepServer(int roomId, System.Action success, System.Action failure)
    {
        HelloInfoProto request = new HelloInfoProto();
        request.userId = UserData.current.userId;
        request.roomId = roomId;

        lockstepChannel.sendMsg<HelloInfoProto>(LanreLix.CyveraSocketMessage.MessageType.SendHelloFC, request, success, failure);
    }
    #endregion

    #region protoToLockStepTurn ==================================

    /// <summary>
    /// Converts a wire turn into the client model; a turn with null lockstepCommands is returned
    /// with no commands added.
    /// </summary>
    LockStepTurn protoToLockStepTurn(LockstepTurnProto protoData)
    {
        LockStepTurn turn = new LockStepTurn();
        turn.turnIdx = protoData.turnIdx;

        if(protoData.lockstepCommands != null)
        {
            foreach (GeneralLockstepCommandProto cmdProto in protoData.lockstepCommands)
            {
                // Each command is tagged with the sending user's id as playerId, and explainBytes
                // decodes the payload produced by makeBytes on the sender's side.
                LockStepCmd cmd = new LockStepCmd();
                cmd.playerId = cmdProto.userId;
                cmd.explainBytes(cmdProto.data);

                turn.cmdList.Add(cmd);
            }
        }

        return turn;
    }
    #endregion

    #region fetchUserId ==========================================

    /// <summary>
    /// Looks up the user id for an account, sending the device id, device model and operating
    /// system from AppDelegate along with the account name and id.
    /// </summary>
    public void fetchUserId(string account, int accountId, System.Action<Hashtable>success, System.Action<Hashtable>failure)
    {
        FetchUserIdProtoRequest request = new FetchUserIdProtoRequest();
        request.account = account;
        request.accountId = accountId;
        request.deviceId = AppDelegate.current.deviceId;
        request.deviceType = AppDelegate.current.deviceModel;
        request.os = AppDelegate.current.operationSystem;

        gameChannel.sendMsg<FetchUserIdProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.FetchUserIdRequest, request, false, true, success, failure);
    }

    void didFetchUserId(byte[] buffer, int requestId)
    {
        // The result exposes only the "userId" key.
        gameChannel.explainTcpResponse<FetchUserIdProtoResponse>(buffer, requestId, response => 
            {
                return new Hashtable() { { "userId", response.userId } };
            });
    }
    #endregion

    #region fetchUserProfile =====================================

    /// <summary>
    /// Requests the profile of the user currently in UserData.
    /// </summary>
    public void fetchUserProfile(System.Action<Hashtable>success, System.Action<Hashtable>failure)
    {
        FetchUserProfileProtoRequest request = new FetchUserProfileProtoRequest();
        request.userId = UserData.current.userId;

        gameChannel.sendMsg<FetchUserProfileProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.FetchUserProfileRequest, request, false, true, success, failure);
    }

    void didFetchUserProfile(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<FetchUserProfileProtoResponse>(buffer, requestId, response =>
            {
                // Several keys differ from the proto field names: nickname becomes "nickName",
                // skinInUse becomes "skinId", ranking becomes "rank" and
                // remainingRankingBattleCount becomes "extraAwardCnt"; the three converted lists
                // are null when the response lists are null, and "friendList" holds userFriends
                // unconverted.
                return new Hashtable() {
                    {"level", response.level}, 
                    {"exp", response.exp},
                    {"coin", response.coin},
                    {"crystal", response.crystal},
                    {"diamond", response.diamond},
                    {"trophy", response.trophy},
                    {"nickName", response.nickname},
                    {"skinId" , response.skinInUse},
                    {"rank", response.ranking},
                    {"skinList", protoToSkinList(response.userSkin)},
                    {"runeList", protoToRuneList(response.userRune)},
                    {"runeStorage", protoToRuneStorage(response.userRuneStorage)},
                    {"extraAwardCnt", response.remainingRankingBattleCount},
                    {"friendList", response.userFriends}
                };
            }
        );
    }
    #endregion

    #region unlockSkin ===========================================

    /// <summary>
    /// Unlocks a skin for the current user; the reply returns the updated coin balance under
    /// "coin".
    /// </summary>
    public void unlockSkin(int skinId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        UnlockUserSkinProtoRequest request = new UnlockUserSkinProtoRequest();
        request.userId = UserData.current.userId;
        request.skinId = skinId;

        gameChannel.sendMsg<UnlockUserSkinProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.UnlockUserSkinRequest, request, true, true, success, failure);
    }

    void didUnlockSkin(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<UnlockUserSkinProtoResponse>(buffer, requestId, response =>
            {
                return new Hashtable() {
                    {"coin", response.coin}
                };
            }
        );
    }
    #endregion

    #region selectSkin ===========================================

    /// <summary>
    /// Sets the skin in use; the reply carries nothing the client reads, so an empty Hashtable
    /// results.
    /// </summary>
    public void selectSkin(int skinId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        ChangeUserSkinProtoRequest request = new ChangeUserSkinProtoRequest();
        request.userId = UserData.current.userId;
        request.skinId = skinId;

        gameChannel.sendMsg<ChangeUserSkinProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.ChangeUserSkinRequest, request, true, true, success, failure);
    }

    void didSelectSkin(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<ChangeUserSkinProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();

                return hashtable;
            }
        );
    }
    #endregion


    #region equipRune ===========================================

    /// <summary>
    /// Puts runeId into slot slotIdx for the current user; the reply maps to an empty Hashtable.
    /// </summary>
    public void equipRune(int slotIdx, int runeId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        ChangeUserRuneProtoRequest request = new ChangeUserRuneProtoRequest();
        request.userId = UserData.current.userId;
        request.slot = slotIdx;
        request.runeId = runeId;

        gameChannel.sendMsg<ChangeUserRuneProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.ChangeUserRuneRequest, request, true, true, success, failure);
    }

    void didEquipRune(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<ChangeUserRuneProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();

                return hashtable;
            }
        );
    }
    #endregion


    #region upgradeRune ==========================================

    /// <summary>
    /// Sent as a ComposeUserRune request; the reply returns the updated crystal balance under
    /// "crystal".
    /// </summary>
    public void upgradeRune(int runeId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        ComposeUserRuneProtoRequest request = new ComposeUserRuneProtoRequest();
        request.userId = UserData.current.userId;
        request.runeId = runeId;

        gameChannel.sendMsg<ComposeUserRuneProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.ComposeUserRuneRequest, request, true, true, success, failure);
    }

    void didUpgradeRune(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<ComposeUserRuneProtoResponse>(buffer, requestId, response =>
            {
                return new Hashtable() {
                    {"crystal", response.crystal}
                };
            }
        );
    }
    #endregion

    #region decomposeRune ========================================

    /// <summary>
    /// Decomposes a rune; like upgradeRune, the reply returns only the new crystal balance under
    /// "crystal".
    /// </summary>
    public void decomposeRune(int runeId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        DecomposeUserRuneProtoRequest request = new DecomposeUserRuneProtoRequest();
        request.userId = UserData.current.userId;
        request.runeId = runeId;

        gameChannel.sendMsg<DecomposeUserRuneProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.DecomposeUserRuneRequest, request, true, true, success, failure);
    }

    void didDecomposeRune(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<DecomposeUserRuneProtoResponse>(buffer, requestId, response =>
                {
                    return new Hashtable() {
                        {"crystal", response.crystal}
                    };
                }
        );
    }
    #endregion

    #region buyIapDiamond =======================================

    /// <summary>
    /// Forwards the store transaction id and receipt for the server to process; the reply maps to
    /// an empty Hashtable.
    /// </summary>
    public void buyIapDiamond(string transactionId, string receipt, System.Action<Hashtable>success, System.Action<Hashtable>failure)
    {
        InAppPurchaseProtoRequest request = new InAppPurchaseProtoRequest();
        request.userId = UserData.current.userId;
        request.transactionId = transactionId;
        request.receipt = receipt;

        gameChannel.sendMsg<InAppPurchaseProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.InAppPurchaseRequest, request, true, true, success, failure);
    }

    void didBuyIapDiamond(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<InAppPurchaseProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();

                return hashtable;
            }
        );
    }
    #endregion

    #region requireTreasure =====================================

    /// <summary>
    /// The treasure id is written into the request's type field.
    /// </summary>
    public void buyTreasure(int treasureId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        OpenTreasureProtoRequest request = new OpenTreasureProtoRequest();
        request.userId = UserData.current.userId;
        request.type = treasureId;

        gameChannel.sendMsg<OpenTreasureProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.OpenTreasureRequest, request, true, false, success, failure);
    }

    void didBuyTreasure(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<OpenTreasureProtoResponse>(buffer, requestId, response =>
            {
                // "coinAward" comes from awardCoin, and "runeList" turns each awarded rune id into
                // an entry with count 1 through protoToRuneList.
                return new Hashtable() {
                    {"coin", response.coin},
                    {"diamond", response.diamond},
                    {"coinAward", response.awardCoin},
                    {"runeList", protoToRuneList(response.awardRune)},
                    {"runeStorage", protoToRuneStorage(response.userRuneStorage)}
                };
            }
        );
    }
    #endregion

    #region changeNickname =======================================

    /// <summary>
    /// Requests a new nickname for the current user; the reply maps to an empty Hashtable.
    /// </summary>
    public void changeNickname(string nameNew, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        ChangeNicknameProtoRequest request = new ChangeNicknameProtoRequest();
        request.userId = UserData.current.userId;
        request.nickname = nameNew;

        gameChannel.sendMsg<ChangeNicknameProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.ChangeNicknameRequest, request, true, true, success, failure);
    }

    void didChangeNickname(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<ChangeNicknameProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();

                return hashtable;
            }
        );
    }
    #endregion


    /// <summary>
    /// Registered under HeartbeatServerPush; it only logs.
    /// </summary>
    void serverPush_heartbeat(byte[] buffer, int requestId)
    {
        Debug.Log("recv server push heartbeat");

        // do nothing
    }



    #region fetchSignInfo ========================================

    /// <summary>
    /// Requests the current user's sign-in status and reward list.
    /// </summary>
    public void fetchSignInfo(System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        FetchUserSignListProtoRequest request = new FetchUserSignListProtoRequest();
        request.userId = UserData.current.userId;

        gameChannel.sendMsg<FetchUserSignListProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.FetchUserSignListRequest, request, false, true, success, failure);
    }

    void didFetchSignInfo(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<FetchUserSignListProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();

                // signedToday and signedDays are copied as they arrive.
                hashtable["signedToday"] = response.signedToday;
                hashtable["signedDays"] = response.signedDays;

                // Each reward becomes PropInfo(propType, propCount) in server order; the list is
                // empty, not null, when signAward is null.
                List<PropInfo> signAwards = new List<PropInfo>();
                if(null != response.signAward)
                {
                    for(int i = 0; i < response.signAward.Count; i++)
                    {
                        FetchUserSignListProtoResponse.SignAwardProto awardProto = response.signAward[i];
                        signAwards.Add(new PropInfo(awardProto.propType, awardProto.propCount));
                    }
                }
                hashtable["signAwards"] = signAwards;

                return hashtable;
            }
        );
    }
    #endregion

    #region dailySign ============================================

    /// <summary>
    /// Performs today's sign-in; the reply returns coin, crystal and diamond balances.
    /// </summary>
    public void dailySign(System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        SignProtoRequest request = new SignProtoRequest();
        request.userId = UserData.current.userId;

        gameChannel.sendMsg<SignProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.SignRequest, request, true, true, success, failure);
    }

    void didDailySign(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<SignProtoResponse>(buffer, requestId, response =>
            {
                return new Hashtable() { 
                    { "coin", response.coin },
                    { "crystal", response.crystal },
                    { "diamond", response.diamond }
                };
            }
        );
    }
    #endregion


    #region sendHeartbeat_gameChannel ============================

    /// <summary>
    /// Keep-alive on the game channel, sent without waiting for a reply.
    /// </summary>
    public void sendHeartbeat_gameChannel()
    {
        HeartbeatProtoRequest request = new HeartbeatProtoRequest();
        request.userId = UserData.current.userId;

        gameChannel.sendNoResponseMsg<HeartbeatProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.HeartbeatRequest, request);
    }

    /// <summary>
    /// Registered under HeartbeatResponse so the reply has a handler; it is ignored.
    /// </summary>
    void didSendHeartbeat_gameChannel(byte[] buffer, int requestId)
    {
        // do nothing
    }
    #endregion

    #region bindUser_gameChannel =================================

    /// <summary>
    /// Registers the current user id and device id on the game channel, the counterpart of
    /// bindUser_roomChannel.
    /// </summary>
    public void bindUser_gameChannel(System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        RegisterUserIdProtoRequest request = new RegisterUserIdProtoRequest();
        request.userId = UserData.current.userId;
        request.deviceId = AppDelegate.current.deviceId;

        gameChannel.sendMsg<RegisterUserIdProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.RegisterUserIdRequest, request, false, true, success, failure);
    }

    void didBindUser_gameChannel(byte[] buffer, int requestId)
    {
        // Passes null as the mapper, so no Hashtable is built from this reply.
        gameChannel.explainTcpResponse<RegisterUserIdProtoResponse>(buffer, requestId, null);
    }
    #endregion

    #region prototochar ==========================================

    /// <summary>
    /// Returns null for a null input; null entries are skipped, so [owned A, null, B] yields two
    /// SkinInfo objects with unlock true for A and B's owned flag for B.
    /// </summary>
    List<SkinInfo> protoToSkinList(List<FetchUserProfileProtoResponse.UserSkinProto> protoDataList)
    {
        if(null == protoDataList)
        {
            return null;
        }

        List<SkinInfo> lst = new List<SkinInfo>();
        for(int i = 0; i < protoDataList.Count; i++)
        {
            FetchUserProfileProtoResponse.UserSkinProto proto = protoDataList[i];
            if(proto != null)
            {
                SkinInfo info = new SkinInfo(proto.skin);
                info.unlock = proto.owned;

                lst.Add(info);
            }
        }

        return lst;
    }

    /// <summary>
    /// Each rune id becomes PropInfo(id, 1) and duplicates are not merged: [5, 5, 7] gives (5,1),
    /// (5,1), (7,1); a null input returns null.
    /// </summary>
    List<PropInfo> protoToRuneList(List<int> protoDataList)
    {
        if(null == protoDataList)
        {
            return null;
        }

        List<PropInfo> lst = new List<PropInfo>();
        for(int i = 0; i < protoDataList.Count; i++)
        {
            int runeId = protoDataList[i];
            PropInfo info = new PropInfo(runeId, 1);
            lst.Add(info);
        }

        return lst;
    }

    /// <summary>
    /// Each storage entry keeps its own count as PropInfo(rune, count); null entries are skipped
    /// and a null input returns null.
    /// </summary>
    List<PropInfo> protoToRuneStorage(List<UserRuneStorageProto> protoDataList)
    {
        if(null == protoDataList)
        {
            return null;
        }

        List<PropInfo> lst = new List<PropInfo>();
        for(int i = 0; i < protoDataList.Count; i++)
        {
            UserRuneStorageProto proto = protoDataList[i];
            if(proto != null)
            {
                PropInfo info = new PropInfo(proto.rune, proto.count);
                lst.Add(info);
            }
        }

        return lst;
    }

    #endregion


    #region startMatch ===========================================

    /// <summary>
    /// Starts matchmaking for the current user together with the teammates held in UserData.
    /// </summary>
    public void startMatch(kBattleType battleType, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        Debug.Log("start match");

        StartMatchV2ProtoRequest request = new StartMatchV2ProtoRequest();
        request.userId = UserData.current.userId;
        // Teammates are added only when the generated request exposes a non-null member list.
        if(request.member != null)
        {
            request.member.AddRange(UserData.current.team.teammates);
        }
        // battleTypeToProto maps anything other than ranking and tournament to RANKING.
        request.battleType = battleTypeToProto(battleType);

        gameChannel.sendMsg<StartMatchV2ProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.StartMatchV2Request, request, false, true, success, failure);
    }

    void didStartMatch(byte[] buffer, int requestId)
    {
        Debug.Log("did start match");

        // The reply only confirms the request; the match outcome arrives later as a matchSuccess
        // or matchFailed push.
        gameChannel.explainTcpResponse<StartMatchV2ProtoResponse>(buffer, requestId, response => 
            {
                Hashtable hashtable = new Hashtable();
                return hashtable;
            }
        );
    }

    /// <summary>
    /// Pushed when the team starts matching; the battle type is converted back with
    /// protoToBattleType, so an unrecognised value arrives as kBattleType.unknown.
    /// </summary>
    void serverPush_teamStartMatch(byte[] buffer, int requestId)
    {
        Debug.Log("team start match");

        TeamStartMatchProtoServerPush response = gameChannel.explainServerPushMsg<TeamStartMatchProtoServerPush>(buffer);
        if(response != null)
        {
            Hashtable userInfo = new Hashtable();
            userInfo["battleType"] = protoToBattleType(response.battleType);
            NotificationCenter.DefaultCenter().postNotification("teamStartMatch", userInfo);
        }
    }
    #endregion


    #region cancelMatch ==========================================

    /// <summary>
    /// Cancels matchmaking for the given battle type, converted the same way as in startMatch.
    /// </summary>
    public void cancelMatch(kBattleType battleType, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        Debug.Log("cancel match");

        CancelMatchProtoRequest request = new CancelMatchProtoRequest();
        request.userId = UserData.current.userId;
        request.battleType = battleTypeToProto(battleType);

        gameChannel.sendMsg<CancelMatchProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.CancelMatchRequest, request, false, true, success, failure);
    }

    void didCancelMatch(byte[] buffer, int requestId)
    {
        Debug.Log("did cancel match");

        gameChannel.explainTcpResponse<CancelMatchProtoResponse>(buffer, requestId, response => 
            {
                Hashtable hashtable = new Hashtable();
                return hashtable;
            }
        );
    }

    /// <summary>
    /// Pushed when the team cancels matching; it posts "teamCancelMatch" with no user info.
    /// </summary>
    void serverPush_teamCancelMatch(byte[]buffer, int requestId)
    {
        Debug.Log("team cancel match");

        TeamCancelMatchProtoServerPush response = gameChannel.explainServerPushMsg<TeamCancelMatchProtoServerPush>(buffer);
        if(response != null)
        {
            NotificationCenter.DefaultCenter().postNotification("teamCancelMatch", null);
        }
    }
    #endregion

    /// <summary>
    /// Carries everything needed to join the room: id, host url, TCP and UDP ports, and the scene
    /// id, exposed under "stageId".
    /// </summary>
    void serverPush_matchSuccess(byte[] buffer, int requestId)
    {
        Debug.Log("match success");

        MatchSuccessProtoServerPush response = gameChannel.explainServerPushMsg<MatchSuccessProtoServerPush>(buffer);
        if(response != null)
        {
            Hashtable userInfo = new Hashtable();

            userInfo["roomId"] = response.roomId;
            userInfo["url"] = response.url;
            userInfo["tcpPort"] = response.tcpPort;
            userInfo["udpPort"] = response.udpPort;
            userInfo["stageId"] = response.sceneId;

            NotificationCenter.DefaultCenter().postNotification("matchSuccess", userInfo);
        }
    }

    /// <summary>
    /// Posts "matchFailed" with an empty Hashtable; no field of the push is read.
    /// </summary>
    void serverPush_matchFailed(byte[] buffer, int requestId)
    {
        Debug.Log("match failed");

        MatchFailureProtoServerPush response = gameChannel.explainServerPushMsg<MatchFailureProtoServerPush>(buffer);
        if(response != null)
        {
            Hashtable userInfo = new Hashtable();
            NotificationCenter.DefaultCenter().postNotification("matchFailed", userInfo);
        }
    }

    #region fetchGameInfo ========================================

    /// <summary>
    /// Requests the room's starting layout from the room server.
    /// </summary>
    public void fetchGameInfo(int roomId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        Debug.Log("fetch game info");

        FetchGameInfoProtoRequest request = new FetchGameInfoProtoRequest();
        request.userId = UserData.current.userId;
        request.roomId = roomId;

        roomChannel.sendMsg<FetchGameInfoProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.FetchGameInfoRequest, request, false, false, success, failure);
    }

    void didFetchGameInfo(byte[] buffer, int requestId)
    {
        Debug.Log("did fetch game info");

        roomChannel.explainTcpResponse<FetchGameInfoProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();

                // Keyed by boxId; a repeated boxId overwrites the earlier entry because the
                // indexer assignment replaces it rather than throwing.
                Dictionary<int, PropInfo> boxDict = new Dictionary<int, PropInfo>();
                foreach(FetchGameInfoProtoResponse.SupplyBoxInfoProto supplyBoxInfo in response.supplyBoxes)
                {
                    PropInfo prop = new PropInfo(supplyBoxInfo.prop.propId, supplyBoxInfo.prop.propCount);
                    boxDict[supplyBoxInfo.boxId] = prop;
                }
                hashtable["boxDict"] = boxDict;

                // Keyed by spawnPointId, with repeats overwriting earlier entries; every spawned
                // player gets team 0 and a rune list built by protoToRuneList.
                Dictionary<int, PlayerSpawnInfo> spawnDict = new Dictionary<int, PlayerSpawnInfo>();
                foreach(FetchGameInfoProtoResponse.SpawnPointInfoProto spawnInfo in response.spawnInfo)
                {
                    PlayerSpawnInfo spawnPlayer = new PlayerSpawnInfo(spawnInfo.roomPlayerInfo.userId);
                    spawnPlayer.playerInfo.nickname = spawnInfo.roomPlayerInfo.name;
                    spawnPlayer.playerInfo.skinId = spawnInfo.roomPlayerInfo.skin;
                    spawnPlayer.runeList = protoToRuneList(spawnInfo.roomPlayerInfo.rune);
                    spawnPlayer.team = 0;
                    spawnDict[spawnInfo.spawnPointId] = spawnPlayer;
                }
                hashtable["spawnDict"] = spawnDict;

                // gasPos is a Unity Vector3 copied component by component from the proto.
                hashtable["gasPos"] = protoToVector3(response.gasStartPos);

                return hashtable;
            }
        );
    }
    #endregion


    #region readyForGame =========================================

    /// <summary>
    /// Tells the room server this user is ready; the start signal comes later as the gameStart
    /// push.
    /// </summary>
    public void readyForGame(int roomId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        Debug.Log("ready for game");

        ReadyForGameProtoRequest request = new ReadyForGameProtoRequest();
        request.userId = UserData.current.userId;
        request.roomId = roomId;

        roomChannel.sendMsg<ReadyForGameProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.ReadyForGameRequest, request, false, false, success, failure);
    }

    void didReadyForGame(byte[] buffer, int requestId)
    {
        Debug.Log("did ready for game");

        roomChannel.explainTcpResponse<ReadyForGameProtoResponse>(buffer, requestId, response => 
            {
                Hashtable hashtable = new Hashtable();
                return hashtable;
            }
        );
    }

    /// <summary>
    /// Posts "gameStart" with the room id from the push.
    /// </summary>
    void serverPush_gameStart(byte[] buffer, int requestId)
    {
        Debug.Log("game start");

        StartGameProtoServerPush response = roomChannel.explainServerPushMsg<StartGameProtoServerPush>(buffer);
        if(response != null)
        {
            Hashtable userInfo = new Hashtable();
            userInfo["roomId"] = response.roomId;

            NotificationCenter.DefaultCenter().postNotification("gameStart", userInfo);
        }
    }
    #endregion


    #region commitLoseGame =======================================

    /// <summary>
    /// Reports a loss with the kill count and the heavy value for the room.
    /// </summary>
    public void commitLoseGame(int roomId, int killCnt, int heavy, System.Action<Hashtable> success, System.Action<Hashtable>failure)
    {
        LoseGameProtoRequest request = new LoseGameProtoRequest();
        request.userId = UserData.current.userId;
        request.roomId = roomId;
        request.kill = killCnt;
        request.heavy = heavy;

        roomChannel.sendMsg<LoseGameProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.LoseGameRequest, request, false, false, success, failure);
    }

    void didLoseGame(byte[] buffer, int requestId)
    {
        roomChannel.explainTcpResponse<LoseGameProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();
                // Unlike the win reply, the loss reply also carries the final ranking, exposed
                // under "rank".
                hashtable["rank"] = response.ranking;
                hashtable["rankAward"] = response.rankAward;
                hashtable["killAward"] = response.killAward;
                hashtable["timeAward"] = response.timeAward;
                hashtable["heavyAward"] = response.heavyAward;
                hashtable["gainExp"] = response.gainExp;
                hashtable["deltaTrophy"] = response.deltaTrophy;
                hashtable["coin"] = response.coin;
                hashtable["level"] = response.level;
                hashtable["exp"] = response.exp;
                hashtable["trophy"] = response.trophy;

                return hashtable;
            }
        );
    }
    #endregion

    #region commitWinGame ========================================

    /// <summary>
    /// Reports a win with the same fields as commitLoseGame.
    /// </summary>
    public void commitWinGame(int roomId, int killCnt, int heavy, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        WinGameProtoRequest request = new WinGameProtoRequest();
        request.userId = UserData.current.userId;
        request.roomId = roomId;
        request.kill = killCnt;
        request.heavy = heavy;

        roomChannel.sendMsg<WinGameProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.WinGameRequest, request, false, false, success, failure);
    }

    /// <summary>
    /// Produces the same keys as didLoseGame except "rank".
    /// </summary>
    void didWinGame(byte[] buffer, int requestId)
    {
        roomChannel.explainTcpResponse<WinGameProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();
                hashtable["rankAward"] = response.rankAward;
                hashtable["killAward"] = response.killAward;
                hashtable["timeAward"] = response.timeAward;
                hashtable["heavyAward"] = response.heavyAward;
                hashtable["gainExp"] = response.gainExp;
                hashtable["deltaTrophy"] = response.deltaTrophy;
                hashtable["coin"] = response.coin;
                hashtable["level"] = response.level;
                hashtable["exp"] = response.exp;
                hashtable["trophy"] = response.trophy;

                return hashtable;
            }
        );
    }
    #endregion

    #region prototochar ==========================================

    /// <summary>
    /// Copies x, y and z into a new proto with no conversion.
    /// </summary>
    Vector3fProto vector3ToProto(Vector3 vector)
    {
        Vector3fProto proto = new Vector3fProto();
        proto.x = vector.x;
        proto.y = vector.y;
        proto.z = vector.z;
        
        return proto;
    }

    /// <summary>
    /// Inverse of vector3ToProto; starting from Vector3.zero changes nothing since all three
    /// components are overwritten.
    /// </summary>
    Vector3 protoToVector3(Vector3fProto protoData)
    {
        Vector3 vec = Vector3.zero;
        vec.x = protoData.x;
        vec.y = protoData.y;
        vec.z = protoData.z;
        
        return vec;
    }

    /// <summary>
    /// ranking and tournament map directly; every other value, unknown included, becomes RANKING.
    /// </summary>
    BattleTypeProto battleTypeToProto(kBattleType battleType)
    {
        BattleTypeProto type = BattleTypeProto.RANKING;

        switch(battleType)
        {
            case kBattleType.ranking:
                type = BattleTypeProto.RANKING;
                break;
            case kBattleType.tournament:
                type = BattleTypeProto.TOURNAMENT;
                break;
            default:
                type = BattleTypeProto.RANKING;
                break;
        }

        return type;
    }

    /// <summary>
    /// Any proto value other than RANKING or TOURNAMENT becomes unknown, so the round trip is not
    /// symmetric: unknown goes out as RANKING and comes back as ranking.
    /// </summary>
    kBattleType protoToBattleType(BattleTypeProto protoData)
    {
        kBattleType type = kBattleType.unknown;

        switch(protoData)
        {
            case BattleTypeProto.RANKING:
                type = kBattleType.ranking;
                break;
            case BattleTypeProto.TOURNAMENT:
                type = kBattleType.tournament;
                break;
            default:
                type = kBattleType.unknown;
                break;
        }

        return type;
    }

    void initResponseDict()
    {
        // The collection initializer calls Add for each pair, so a duplicated message type throws
        // ArgumentException while the static constructor runs and the type fails to initialize;
        // each method named here must match ResponseHandler.
        responseDict = new Dictionary<CyveraSocketMessage.MessageType, ResponseHandler>
            {
                // register
                { CyveraSocketMessage.MessageType.RegisterUserIdResponse, didBindUser_gameChannel },   
                { CyveraSocketMessage.MessageType.RegisterUserIdRoomChannelResponse, didBindUser_roomChannel },   

                // heartbeat
                { CyveraSocketMessage.MessageType.HeartbeatResponse, didSendHeartbeat_gameChannel },   
                { CyveraSocketMessage.MessageType.HeartbeatRoomChannelResponse, didSendHeartbeat_roomChannel },   

                // match
                { CyveraSocketMessage.MessageType.StartMatchV2Response, didStartMatch },   
                { CyveraSocketMessage.MessageType.CancelMatchResponse, didCancelMatch },   

                { CyveraSocketMessage.MessageType.FetchGameInfoResponse, didFetchGameInfo },   
                { CyveraSocketMessage.MessageType.ReadyForGameResponse, didReadyForGame },   
                { CyveraSocketMessage.MessageType.LoseGameResponse, didLoseGame },   
                { CyveraSocketMessage.MessageType.WinGameResponse, didWinGame },  

                { CyveraSocketMessage.MessageType.FetchLockstepTurnsResponse, didFetchLockStepTurns },  
                { CyveraSocketMessage.MessageType.SwitchToLockstepResponse, didSwitchToLockStepTcp },  

                { CyveraSocketMessage.MessageType.FetchUserIdResponse, didFetchUserId },   
                { CyveraSocketMessage.MessageType.FetchUserProfileResponse, didFetchUserProfile },   
                { CyveraSocketMessage.MessageType.UnlockUserSkinResponse, didUnlockSkin },   
                { CyveraSocketMessage.MessageType.ChangeUserSkinResponse, didSelectSkin },   

                { CyveraSocketMessage.MessageType.ChangeUserRuneResponse, didEquipRune },   
                { CyveraSocketMessage.MessageType.ComposeUserRuneResponse, didUpgradeRune },   
                { CyveraSocketMessage.MessageType.DecomposeUserRuneResponse, didDecomposeRune },   

                { CyveraSocketMessage.MessageType.OpenTreasureResponse, didBuyTreasure },   
                { CyveraSocketMessage.MessageType.InAppPurchaseResponse, didBuyIapDiamond },   
                { CyveraSocketMessage.MessageType.FetchPlayerInfoResponse, didFetchPlayerInfo },   
                { CyveraSocketMessage.MessageType.FetchPlayerInfoListResponse, didFetchPlayerInfoList },   
                { CyveraSocketMessage.MessageType.FetchUserRankingListResponse, didFetchRankList },   
                { CyveraSocketMessage.MessageType.ChangeNicknameResponse, didChangeNickname },   

                { CyveraSocketMessage.MessageType.FetchUserSignListResponse, didFetchSignInfo },   
                { CyveraSocketMessage.MessageType.SignResponse, didDailySign },   


                { CyveraSocketMessage.MessageType.AddUserFriendResponse, didAddFriend },   
                { CyveraSocketMessage.MessageType.RemoveUserFriendResponse, didDeleteFriend },   

                { CyveraSocketMessage.MessageType.InvitePlayerIntoTeamResponse, didInvitePlayerIntoTeam },   
                { CyveraSocketMessage.MessageType.AcceptInvitationResponse, didAcceptTeamInvitation },   
                { CyveraSocketMessage.MessageType.QuitTeamResponse, didQuitTeam },   
                { CyveraSocketMessage.MessageType.KickTeamMemberResponse, didKickTeammate },   
                { CyveraSocketMessage.MessageType.FetchTeamInfoResponse, didFetchTeamInfo },   

                // server push
                { CyveraSocketMessage.MessageType.StartGameServerPush, serverPush_gameStart },   
                { CyveraSocketMessage.MessageType.MatchSuccessServerPush, serverPush_matchSuccess },
                { CyveraSocketMessage.MessageType.MatchFailureServerPush, serverPush_matchFailed },
                { CyveraSocketMessage.MessageType.NotifySendDelayServerPush, serverPush_LockStepSendTurnIdxAlign }, 
                { CyveraSocketMessage.MessageType.LockstepTurnServerPush, serverPush_LockStepTurn }, 
                { CyveraSocketMessage.MessageType.HeartbeatServerPush, serverPush_heartbeat }, 

                { CyveraSocketMessage.MessageType.InviteIntoTeamServerPush, serverPush_teamInvitation },  
                { CyveraSocketMessage.MessageType.TeamInfoServerPush, serverPush_refreshTeam },  

                { CyveraSocketMessage.MessageType.TeamStartMatchServerPush, serverPush_teamStartMatch },  
                { CyveraSocketMessage.MessageType.TeamCancelMatchServerPush, serverPush_teamCancelMatch },  

                { CyveraSocketMessage.MessageType.PingServerQueryRequest, serverQuery_ping }
            };
    }
    #endregion

    #region fetchPlayerInfo ======================================

    /// <summary>
    /// Requests another player's public info by id.
    /// </summary>
    public void fetchPlayerInfo(int playerId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        FetchPlayerInfoProtoRequest request = new FetchPlayerInfoProtoRequest();
        request.userId = UserData.current.userId;
        request.playerId = playerId;

        gameChannel.sendMsg<FetchPlayerInfoProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.FetchPlayerInfoRequest, request, false, true, success, failure);
    }

    void didFetchPlayerInfo(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<FetchPlayerInfoProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();
                // protoToPlayerInfo reads the proto directly, so the conversion expects a non-null
                // playerInfo in the reply.
                hashtable["playerInfo"] = protoToPlayerInfo(response.playerInfo);
                return hashtable;
            }
        );
    }
    #endregion

    #region fetchPlayerInfo ======================================

    /// <summary>
    /// Copies every requested id into the request's repeated playerId field in the given order.
    /// </summary>
    public void fetchPlayerInfoList(List<int> playerIds, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        FetchPlayerInfoListProtoRequest request = new FetchPlayerInfoListProtoRequest();
        request.userId = UserData.current.userId;
        request.playerId.AddRange(playerIds);

        gameChannel.sendMsg<FetchPlayerInfoListProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.FetchPlayerInfoListRequest, request, false, true, success, failure);
    }

    void didFetchPlayerInfoList(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<FetchPlayerInfoListProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();
                // Null player entries are dropped, and a null list in the reply gives null under
                // "playerList".
                hashtable["playerList"] = protoToPlayerInfoList(response.playerInfo);
                return hashtable;
            }
        );
    }
    #endregion

    #region fetchRankList ========================================

    /// <summary>
    /// Requests the ranking list; the reply's id list is returned unconverted under "playerIds".
    /// </summary>
    public void fetchRankList(System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        FetchUserRankingListProtoRequest request = new FetchUserRankingListProtoRequest();
        request.userId = UserData.current.userId;

        gameChannel.sendMsg<FetchUserRankingListProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.FetchUserRankingListRequest, request, false, true, success, failure);
    }

    void didFetchRankList(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<FetchUserRankingListProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();
                hashtable["playerIds"] = response.playerRanking;
                return hashtable;
            }
        );
    }
    #endregion

    #region searchPlayer =========================================

    /// <summary>
    /// Reuses the AddUserFriend request with friendNickname set instead of friendId, so its reply
    /// arrives under AddUserFriendResponse and is handled by didAddFriend like addFriend's.
    /// </summary>
    public void searchPlayer(string keyword, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        AddUserFriendProtoRequest request = new AddUserFriendProtoRequest();
        request.userId = UserData.current.userId;
        request.friendNickname = keyword;

        // note: will trigger para error exception if use (false, false)
        gameChannel.sendMsg<AddUserFriendProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.AddUserFriendRequest, request, true, true, success, failure);
    }

    #endregion

    #region addFriend ============================================

    /// <summary>
    /// Adds a friend by player id rather than by nickname.
    /// </summary>
    public void addFriend(int playerId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        AddUserFriendProtoRequest request = new AddUserFriendProtoRequest();
        request.userId = UserData.current.userId;
        request.friendId = playerId;

        gameChannel.sendMsg<AddUserFriendProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.AddUserFriendRequest, request, true, true, success, failure);
    }

    void didAddFriend(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<AddUserFriendProtoResponse>(buffer, requestId, response =>
            {
                // The result exposes the friend's id under "userId", whether the request was sent
                // by id or by nickname.
                return new Hashtable() { { "userId", response.friendId } };
            }
        );
    }
    #endregion

    #region deleteFriend =========================================

    /// <summary>
    /// Removes a friend by player id; the reply maps to an empty Hashtable.
    /// </summary>
    public void deleteFriend(int playerId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        RemoveUserFriendProtoRequest request = new RemoveUserFriendProtoRequest();
        request.userId = UserData.current.userId;
        request.friendId = playerId;

        gameChannel.sendMsg<RemoveUserFriendProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.RemoveUserFriendRequest, request, true, true, success, failure);
    }

    void didDeleteFriend(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<RemoveUserFriendProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();

                return hashtable;
            }
        );
    }
    #endregion




    #region fetchTeamInfo ========================================

    /// <summary>
    /// Requests the current user's team state from the game server.
    /// </summary>
    public void fetchTeamInfo(System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        FetchTeamInfoProtoRequest request = new FetchTeamInfoProtoRequest();
        request.userId = UserData.current.userId;

        gameChannel.sendMsg<FetchTeamInfoProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.FetchTeamInfoRequest, request, true, true, success, failure);
    }

    void didFetchTeamInfo(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<FetchTeamInfoProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();
                hashtable["teamLeader"] = response.leader;
                hashtable["teammates"] = response.member;

                // Defaults to ready, so READY and any status other than IN_MATCH both give
                // kMatchStatus.ready; IN_MATCH gives matching.
                kMatchStatus status = kMatchStatus.ready;
                switch (response.status)
                {
                    case FetchTeamInfoProtoResponse.TeamStatusProto.READY:
                        status = kMatchStatus.ready;
                        break;
                    case FetchTeamInfoProtoResponse.TeamStatusProto.IN_MATCH:
                        status = kMatchStatus.matching;
                        break;
                    default:
                        break;
                }
                hashtable["status"] = status;

                hashtable["battleType"] = protoToBattleType(response.battleType);
                return hashtable;
            }
        );
    }
    #endregion

    #region invitePlayerIntoTeam =================================

    /// <summary>
    /// Sends the invitee together with the current team members, added only when the request's
    /// member list is non-null.
    /// </summary>
    public void invitePlayerIntoTeam(int playerId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        InvitePlayerIntoTeamProtoRequest request = new InvitePlayerIntoTeamProtoRequest();
        request.userId = UserData.current.userId;
        request.invitee = playerId;
        if(request.member != null)
        {
            request.member.AddRange(UserData.current.team.teammates);
        }

        gameChannel.sendMsg<InvitePlayerIntoTeamProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.InvitePlayerIntoTeamRequest, request, false, false, success, failure);
    }

    void didInvitePlayerIntoTeam(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<InvitePlayerIntoTeamProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();
                return hashtable;
            }
        );
    }

    /// <summary>
    /// Pushed to the invited user; the inviter's id is posted under "userId" with the
    /// "teamInvitation" notification.
    /// </summary>
    void serverPush_teamInvitation(byte[] buffer, int requestId)
    {
        Debug.Log("recv team invitation");

        InviteIntoTeamProtoServerPush response = gameChannel.explainServerPushMsg<InviteIntoTeamProtoServerPush>(buffer);
        if(response == null)
        {
            return;
        }
        int userId = response.inviter;

        Hashtable userInfo = new Hashtable();
        userInfo["userId"] = userId;
        NotificationCenter.DefaultCenter().postNotification("teamInvitation", userInfo);
    }
    #endregion


    #region acceptTeamInvitation =================================

    /// <summary>
    /// Accepts the invitation from inviterId; the reply maps to an empty Hashtable.
    /// </summary>
    public void acceptTeamInvitation(int inviterId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        AcceptInvitationProtoRequest request = new AcceptInvitationProtoRequest();
        request.userId = UserData.current.userId;
        request.inviter = inviterId;

        gameChannel.sendMsg<AcceptInvitationProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.AcceptInvitationRequest, request, true, true, success, failure);
    }

    void didAcceptTeamInvitation(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<AcceptInvitationProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();
                return hashtable;
            }
        );
    }
    #endregion

    #region rejectTeamInvitation =================================

    public void rejectTeamInvitation(int playerId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
    }

    void didRejectTeamInvitation(byte[] buffer, int requestId)
    {
    }
    #endregion

    #region quitTeam ==============================================

    /// <summary>
    /// The team leader from UserData is sent in the request's inviter field.
    /// </summary>
    public void quitTeam(System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        QuitTeamProtoRequest request = new QuitTeamProtoRequest();
        request.userId = UserData.current.userId;
        request.inviter = UserData.current.team.leader;

        gameChannel.sendMsg<QuitTeamProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.QuitTeamRequest, request, true, true, success, failure);
    }

    void didQuitTeam(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<QuitTeamProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();
                return hashtable;
            }
        );
    }
    #endregion

    #region kickTeammate =========================================

    /// <summary>
    /// The player to remove goes into the request's member field.
    /// </summary>
    public void kickTeammate(int playerId, System.Action<Hashtable> success, System.Action<Hashtable> failure)
    {
        KickTeamMemberProtoRequest request = new KickTeamMemberProtoRequest();
        request.userId = UserData.current.userId;
        request.member = playerId;

        gameChannel.sendMsg<KickTeamMemberProtoRequest>(LanreLix.CyveraSocketMessage.MessageType.KickTeamMemberRequest, request, false, false, success, failure);
    }

    void didKickTeammate(byte[] buffer, int requestId)
    {
        gameChannel.explainTcpResponse<KickTeamMemberProtoResponse>(buffer, requestId, response =>
            {
                Hashtable hashtable = new Hashtable();

                return hashtable;
            }
        );
    }
    #endregion

    #region serverPush ===========================================

    /// <summary>
    /// Posts "refreshTeam" with the leader and member list straight from the push, without
    /// conversion.
    /// </summary>
    void serverPush_refreshTeam(byte[] buffer, int requestId)
    {
        Debug.Log("refresh team server push");

        TeamInfoProtoServerPush response = gameChannel.explainServerPushMsg<TeamInfoProtoServerPush>(buffer);
        if(response != null)
        {
            Hashtable userInfo = new Hashtable();
            userInfo["teamLeader"] = response.leader;
            userInfo["teammates"] = response.member;
            NotificationCenter.DefaultCenter().postNotification("refreshTeam", userInfo);
        }
    }


    #endregion

    #region protoToPlayerInfo ====================================

    /// <summary>
    /// Field names are translated: level to lv, skinInUse to skinId and ranking to rank.
    /// </summary>
    PlayerInfo protoToPlayerInfo(PlayerInfoProto protoData)
    {
        return new PlayerInfo(protoData.userId)
        {
            lv = protoData.level,
            trophy = protoData.trophy,
            nickname = protoData.nickname,
            skinId = protoData.skinInUse,
            rank = protoData.ranking,
            online = protoData.online
        };
    }

    /// <summary>
    /// A null list gives null and null entries are skipped, so the result can be shorter than the
    /// input.
    /// </summary>
    List<PlayerInfo> protoToPlayerInfoList(List<PlayerInfoProto> protoDataList)
    {
        if (null == protoDataList)
        {
            return null;
        }

        List<PlayerInfo> lst = new List<PlayerInfo>();
        for (int i = 0; i < protoDataList.Count; i++)
        {
            PlayerInfoProto proto = protoDataList[i];
            if (proto != null)
            {
                PlayerInfo info = protoToPlayerInfo(proto);
                lst.Add(info);
            }
        }

        return lst;
    }
    #endregion


    #region error return =========================================

    #region singleton
    /// <summary>
    /// A const, so its value is inlined into any code compiled against it.
    /// </summary>
    const string errMsgKeyPrefix = "ui_socketErrorMessage_";
    #endregion
    #endregion
}
