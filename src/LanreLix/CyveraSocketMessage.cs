/*
 * Defines the envelope used for socket traffic: a request id, a MessageType, an optional CodeType
 * result and the inner message as already-encoded bytes. protobuf-net reads and writes it through
 * the ProtoContract and ProtoMember attributes. Field numbers 1 to 4 and the numeric enum values
 * are what go on the wire, so changing any of them breaks compatibility with a peer that still
 * uses the old numbers. The envelope never parses nestedProtoMsg. Getting the inner object
 * therefore takes a second deserialize call, whose target type has to be picked outside this
 * class.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// The Name values feed schema naming only. The binary encoding uses field numbers and never
    /// these strings, so renaming a contract or member leaves existing bytes readable.
    /// </summary>
    [Serializable, ProtoContract(Name = @"CyveraSocketMessage")]
    public class CyveraSocketMessage : IExtensible
    {
        /// <summary>
        /// Backing field for requestId. A fresh instance holds 0 until a caller or the deserializer
        /// sets it.
        /// </summary>
        private int _requestId;
        /// <summary>
        /// IsRequired makes protobuf-net write this field even when it is 0. TwosComplement is a
        /// plain varint, so small non-negative ids take one or two bytes, while any negative id
        /// takes ten.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"requestId", DataFormat = DataFormat.TwosComplement)]
        public int requestId
        {
            get { return _requestId; }
            set { _requestId = value; }
        }
        /// <summary>
        /// Starts as NoneMessageType (0), the C# default for the enum, until assigned.
        /// </summary>
        private CyveraSocketMessage.MessageType _messageType;
        /// <summary>
        /// The enum goes on the wire as its ProtoEnum number, not its name. For example,
        /// HeartbeatRequest is sent as the varint 10333.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"messageType", DataFormat = DataFormat.TwosComplement)]
        public CyveraSocketMessage.MessageType messageType
        {
            get { return _messageType; }
            set { _messageType = value; }
        }
        private CyveraSocketMessage.CodeType _code;
        /// <summary>
        /// The DefaultValue attribute tells protobuf-net to skip field 3 when code equals
        /// NoneCodeType. A reader that finds no field 3 leaves code at 0, so "not sent" and
        /// NoneCodeType read back as the same value.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(CyveraSocketMessage.CodeType.NoneCodeType)]
        public CyveraSocketMessage.CodeType code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// Holds another message's serialized bytes unchanged. Nothing in this class ties them to
        /// messageType.
        /// </summary>
        private byte[] _nestedProtoMsg;
        /// <summary>
        /// With a null default, a null array is not written at all. On read, a missing field 4
        /// leaves the property null, so consumers have to check for null before decoding the inner
        /// message.
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name = @"nestedProtoMsg", DataFormat = DataFormat.Default)]
        [DefaultValue(default(byte[]))]
        public byte[] nestedProtoMsg
        {
            get { return _nestedProtoMsg; }
            set { _nestedProtoMsg = value; }
        }

        /// <summary>
        /// Result codes carried in field 3. Each ProtoEnum Value is the number sent, and numbers
        /// not listed here have no member.
        /// </summary>
        [ProtoContract(Name = @"CodeType")]
        public enum CodeType
        {
            /// <summary>
            /// 0 is both the C# default and the declared DefaultValue, so this member is never
            /// written to the wire by the code field.
            /// </summary>
            [ProtoEnum(Name = @"NoneCodeType", Value = 0)]
            NoneCodeType = 0,
            /// <summary>
            /// Success shares the number 10001 with MessageType.InvalidProtobufMsgResponse. This
            /// causes no clash, because the two enums are read from different fields (3 and 2).
            /// </summary>
            [ProtoEnum(Name = @"Success", Value = 10001)]
            Success = 10001,
            [ProtoEnum(Name = @"InvalidSocketMessageType", Value = 10002)]
            InvalidSocketMessageType = 10002,
            [ProtoEnum(Name = @"ServerErrorWhenHandling", Value = 10006)]
            ServerErrorWhenHandling = 10006,

        }
            

        /// <summary>
        /// Kinds of envelope, grouped into numeric blocks. In the 101xx to 103xx blocks each
        /// request has an odd number and its response the next even one. For example,
        /// StartMatchRequest 10201 is answered by StartMatchResponse 10202.
        /// </summary>
        [ProtoContract(Name = @"MessageType")]
        public enum MessageType
        {
            /// <summary>
            /// Because messageType is a required field, even this 0 value is written out.
            /// </summary>
            [ProtoEnum(Name = @"NoneMessageType", Value = 0)]
            NoneMessageType = 0,

            /// <summary>
            /// These two responses have no matching request in the enum.
            /// </summary>
            [ProtoEnum(Name = @"InvalidProtobufMsgResponse", Value = 10001)]
            InvalidProtobufMsgResponse = 10001,
            [ProtoEnum(Name = @"ServerErrorMsgResponse", Value = 10002)]
            ServerErrorMsgResponse = 10002,

            /// <summary>
            /// The lockstep turn send pair is the only entry in the 101xx block.
            /// </summary>
            [ProtoEnum(Name = @"SendLockstepTurnRequest", Value = 10101)]
            SendLockstepTurnRequest = 10101,
            [ProtoEnum(Name = @"SendLockstepTurnResponse", Value = 10102)]
            SendLockstepTurnResponse = 10102,

            /// <summary>
            /// The 102xx block runs 10201 through 10214, seven request/response pairs with no gaps.
            /// </summary>
            [ProtoEnum(Name = @"StartMatchRequest", Value = 10201)]
            StartMatchRequest = 10201,
            [ProtoEnum(Name = @"StartMatchResponse", Value = 10202)]
            StartMatchResponse = 10202,
            [ProtoEnum(Name = @"ReadyForGameRequest", Value = 10203)]
            ReadyForGameRequest = 10203,
            [ProtoEnum(Name = @"ReadyForGameResponse", Value = 10204)]
            ReadyForGameResponse = 10204,
            [ProtoEnum(Name = @"FetchGameInfoRequest", Value = 10205)]
            FetchGameInfoRequest = 10205,
            [ProtoEnum(Name = @"FetchGameInfoResponse", Value = 10206)]
            FetchGameInfoResponse = 10206,
            [ProtoEnum(Name = @"LoseGameRequest", Value = 10207)]
            LoseGameRequest = 10207,
            [ProtoEnum(Name = @"LoseGameResponse", Value = 10208)]
            LoseGameResponse = 10208,
            [ProtoEnum(Name = @"WinGameRequest", Value = 10209)]
            WinGameRequest = 10209,
            [ProtoEnum(Name = @"WinGameResponse", Value = 10210)]
            WinGameResponse = 10210,
            [ProtoEnum(Name = @"FetchLockstepTurnsRequest", Value = 10211)]
            FetchLockstepTurnsRequest = 10211,
            [ProtoEnum(Name = @"FetchLockstepTurnsResponse", Value = 10212)]
            FetchLockstepTurnsResponse = 10212,
            [ProtoEnum(Name = @"StartMatchV2Request", Value = 10213)]
            StartMatchV2Request = 10213,
            [ProtoEnum(Name = @"StartMatchV2Response", Value = 10214)]
            StartMatchV2Response = 10214,

            /// <summary>
            /// The 103xx block starts here and keeps the odd-request, even-response pattern through
            /// 10364.
            /// </summary>
            [ProtoEnum(Name = @"FetchUserProfileRequest", Value = 10301)]
            FetchUserProfileRequest = 10301,
            [ProtoEnum(Name = @"FetchUserProfileResponse", Value = 10302)]
            FetchUserProfileResponse = 10302,
            [ProtoEnum(Name = @"ChangeUserSkinRequest", Value = 10303)]
            ChangeUserSkinRequest = 10303,
            [ProtoEnum(Name = @"ChangeUserSkinResponse", Value = 10304)]
            ChangeUserSkinResponse = 10304,
            [ProtoEnum(Name = @"UnlockUserSkinRequest", Value = 10305)]
            UnlockUserSkinRequest = 10305,
            [ProtoEnum(Name = @"UnlockUserSkinResponse", Value = 10306)]
            UnlockUserSkinResponse = 10306,
            [ProtoEnum(Name = @"ChangeUserRuneRequest", Value = 10307)]
            ChangeUserRuneRequest = 10307,
            [ProtoEnum(Name = @"ChangeUserRuneResponse", Value = 10308)]
            ChangeUserRuneResponse = 10308,
            [ProtoEnum(Name = @"ComposeUserRuneRequest", Value = 10309)]
            ComposeUserRuneRequest = 10309,
            [ProtoEnum(Name = @"ComposeUserRuneResponse", Value = 10310)]
            ComposeUserRuneResponse = 10310,
            [ProtoEnum(Name = @"DecomposeUserRuneRequest", Value = 10311)]
            DecomposeUserRuneRequest = 10311,
            [ProtoEnum(Name = @"DecomposeUserRuneResponse", Value = 10312)]
            DecomposeUserRuneResponse = 10312,
            [ProtoEnum(Name = @"OpenTreasureRequest", Value = 10313)]
            OpenTreasureRequest = 10313,
            [ProtoEnum(Name = @"OpenTreasureResponse", Value = 10314)]
            OpenTreasureResponse = 10314,
            [ProtoEnum(Name = @"FetchPlayerInfoRequest", Value = 10315)]
            FetchPlayerInfoRequest = 10315,
            [ProtoEnum(Name = @"FetchPlayerInfoResponse", Value = 10316)]
            FetchPlayerInfoResponse = 10316,
            [ProtoEnum(Name = @"FetchPlayerInfoListRequest", Value = 10317)]
            FetchPlayerInfoListRequest = 10317,
            [ProtoEnum(Name = @"FetchPlayerInfoListResponse", Value = 10318)]
            FetchPlayerInfoListResponse = 10318,
            [ProtoEnum(Name = @"FetchUserRankingListRequest", Value = 10319)]
            FetchUserRankingListRequest = 10319,
            [ProtoEnum(Name = @"FetchUserRankingListResponse", Value = 10320)]
            FetchUserRankingListResponse = 10320,
            [ProtoEnum(Name = @"ChangeNicknameRequest", Value = 10321)]
            ChangeNicknameRequest = 10321,
            [ProtoEnum(Name = @"ChangeNicknameResponse", Value = 10322)]
            ChangeNicknameResponse = 10322,
            [ProtoEnum(Name = @"CancelMatchRequest", Value = 10323)]
            CancelMatchRequest = 10323,
            [ProtoEnum(Name = @"CancelMatchResponse", Value = 10324)]
            CancelMatchResponse = 10324,
            [ProtoEnum(Name = @"FetchUserSignListRequest", Value = 10325)]
            FetchUserSignListRequest = 10325,
            [ProtoEnum(Name = @"FetchUserSignListResponse", Value = 10326)]
            FetchUserSignListResponse = 10326,
            [ProtoEnum(Name = @"SignRequest", Value = 10327)]
            SignRequest = 10327,
            [ProtoEnum(Name = @"SignResponse", Value = 10328)]
            SignResponse = 10328,
            [ProtoEnum(Name = @"AddUserFriendRequest", Value = 10329)]
            AddUserFriendRequest = 10329,
            [ProtoEnum(Name = @"AddUserFriendResponse", Value = 10330)]
            AddUserFriendResponse = 10330,
            [ProtoEnum(Name = @"RemoveUserFriendRequest", Value = 10331)]
            RemoveUserFriendRequest = 10331,
            [ProtoEnum(Name = @"RemoveUserFriendResponse", Value = 10332)]
            RemoveUserFriendResponse = 10332,
            [ProtoEnum(Name = @"HeartbeatRequest", Value = 10333)]
            HeartbeatRequest = 10333,
            [ProtoEnum(Name = @"HeartbeatResponse", Value = 10334)]
            HeartbeatResponse = 10334,
            [ProtoEnum(Name = @"RegisterUserIdRequest", Value = 10335)]
            RegisterUserIdRequest = 10335,
            [ProtoEnum(Name = @"RegisterUserIdResponse", Value = 10336)]
            RegisterUserIdResponse = 10336,
            [ProtoEnum(Name = @"InvitePlayerIntoTeamRequest", Value = 10337)]
            InvitePlayerIntoTeamRequest = 10337,
            [ProtoEnum(Name = @"InvitePlayerIntoTeamResponse", Value = 10338)]
            InvitePlayerIntoTeamResponse = 10338,
            [ProtoEnum(Name = @"AcceptInvitationRequest", Value = 10339)]
            AcceptInvitationRequest = 10339,
            [ProtoEnum(Name = @"AcceptInvitationResponse", Value = 10340)]
            AcceptInvitationResponse = 10340,
            [ProtoEnum(Name = @"QuitTeamRequest", Value = 10341)]
            QuitTeamRequest = 10341,
            [ProtoEnum(Name = @"QuitTeamResponse", Value = 10342)]
            QuitTeamResponse = 10342,
            [ProtoEnum(Name = @"KickTeamMemberRequest", Value = 10343)]
            KickTeamMemberRequest = 10343,
            [ProtoEnum(Name = @"KickTeamMemberResponse", Value = 10344)]
            KickTeamMemberResponse = 10344,
            /// <summary>
            /// Numbering jumps from 10344 to 10355, so 10345 to 10354 match no member of this enum.
            /// </summary>
            [ProtoEnum(Name = @"FetchTeamInfoRequest", Value = 10355)]
            FetchTeamInfoRequest = 10355,
            [ProtoEnum(Name = @"FetchTeamInfoResponse", Value = 10356)]
            FetchTeamInfoResponse = 10356,
            [ProtoEnum(Name = @"FetchUserIdRequest", Value = 10357)]
            FetchUserIdRequest = 10357,
            [ProtoEnum(Name = @"FetchUserIdResponse", Value = 10358)]
            FetchUserIdResponse = 10358,
            [ProtoEnum(Name = @"SwitchToLockstepRequest", Value = 10359)]
            SwitchToLockstepRequest = 10359,
            [ProtoEnum(Name = @"SwitchToLockstepResponse", Value = 10360)]
            SwitchToLockstepResponse = 10360,
            [ProtoEnum(Name = @"RegisterUserIdRoomChannelRequest", Value = 10361)]
            RegisterUserIdRoomChannelRequest = 10361,
            [ProtoEnum(Name = @"RegisterUserIdRoomChannelResponse", Value = 10362)]
            RegisterUserIdRoomChannelResponse = 10362,
            [ProtoEnum(Name = @"HeartbeatRoomChannelRequest", Value = 10363)]
            HeartbeatRoomChannelRequest = 10363,
            [ProtoEnum(Name = @"HeartbeatRoomChannelResponse", Value = 10364)]
            HeartbeatRoomChannelResponse = 10364,

            /// <summary>
            /// In the 200xx block most names end in ServerPush. The odd/even pairing does not hold
            /// here: PingServerQueryRequest is the even 20006 and its response the odd 20007.
            /// </summary>
            [ProtoEnum(Name = @"LockstepTurnServerPush", Value = 20001)]
            LockstepTurnServerPush = 20001,
            [ProtoEnum(Name = @"MatchSuccessServerPush", Value = 20002)]
            MatchSuccessServerPush = 20002,
            [ProtoEnum(Name = @"StartGameServerPush", Value = 20003)]
            StartGameServerPush = 20003,
            [ProtoEnum(Name = @"NotifySendDelayServerPush", Value = 20004)]
            NotifySendDelayServerPush = 20004,
            [ProtoEnum(Name = @"MatchFailureServerPush", Value = 20005)]
            MatchFailureServerPush = 20005,
            [ProtoEnum(Name = @"PingServerQueryRequest", Value = 20006)]
            PingServerQueryRequest = 20006,
            [ProtoEnum(Name = @"PingServerQueryResponse", Value = 20007)]
            PingServerQueryResponse = 20007,
            [ProtoEnum(Name = @"HeartbeatServerPush", Value = 20008)]
            HeartbeatServerPush = 20008,
            [ProtoEnum(Name = @"SendHelloFC", Value = 20009)]
            SendHelloFC = 20009,
            [ProtoEnum(Name = @"InviteIntoTeamServerPush", Value = 20010)]
            InviteIntoTeamServerPush = 20010,
            [ProtoEnum(Name = @"TeamInfoServerPush", Value = 20011)]
            TeamInfoServerPush = 20011,
            [ProtoEnum(Name = @"TeamStartMatchServerPush", Value = 20012)]
            TeamStartMatchServerPush = 20012,
            [ProtoEnum(Name = @"TeamCancelMatchServerPush", Value = 20013)]
            TeamCancelMatchServerPush = 20013,

            /// <summary>
            /// Purchase messages have their own 300xx block, holding one request/response pair.
            /// </summary>
            [ProtoEnum(Name = @"InAppPurchaseRequest", Value = 30001)]
            InAppPurchaseRequest = 30001,
            [ProtoEnum(Name = @"InAppPurchaseResponse", Value = 30002)]
            InAppPurchaseResponse = 30002,

            /// <summary>
            /// UdpAck is the only member at 40001.
            /// </summary>
            [ProtoEnum(Name = @"UdpAck", Value = 40001)]
            UdpAck = 40001,

        }
        
        /// <summary>
        /// Holds any fields found on the wire that this contract does not declare, so they survive
        /// a read and rewrite. It stays null until protobuf-net asks for it with createIfMissing
        /// set.
        /// </summary>
        private IExtension extensionObject;
        /// <summary>
        /// This explicit interface implementation forwards to Extensible.GetExtensionObject. That
        /// helper creates and stores the extension object through the ref only when createIfMissing
        /// is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
