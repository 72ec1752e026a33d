/*
 * Reply describing the user's team: a code, the leader id, member ids, team status and battle
 * type. An optional scalar is written only when it differs from its DefaultValue. A reader that
 * misses it falls back to the field initializer, so each initializer and its DefaultValue must
 * stay equal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// The user's team. A user without a team gets leader 0 and no member.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FetchTeamInfoProtoResponse")]
    public class FetchTeamInfoProtoResponse : IExtensible
    {
        /// <summary>
        /// Required tag 1. It starts at 0, which matches no member, so assign it.
        /// </summary>
        private FetchTeamInfoProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public FetchTeamInfoProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        private int _leader;
        /// <summary>
        /// Not written when 0. A decoded message without tag 2 reads as leader 0, which is the
        /// no-team case.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"leader", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int leader
        {
            get { return _leader; }
            set { _leader = value; }
        }
        /// <summary>
        /// Readonly and get-only: protobuf-net appends decoded items to this list in place. Each
        /// element is sent unpacked under its own tag 3.
        /// </summary>
        private readonly List<int> _member = new List<int>();
        [ProtoMember(3, Name = @"member", DataFormat = DataFormat.TwosComplement)]
        public List<int> member
        {
            get { return _member; }
        }
        /// <summary>
        /// Starts at READY to match the DefaultValue. A READY status is never written and reads
        /// back as READY.
        /// </summary>
        private FetchTeamInfoProtoResponse.TeamStatusProto _status = FetchTeamInfoProtoResponse.TeamStatusProto.READY;
        [ProtoMember(4, IsRequired = false, Name = @"status", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(FetchTeamInfoProtoResponse.TeamStatusProto.READY)]
        public FetchTeamInfoProtoResponse.TeamStatusProto status
        {
            get { return _status; }
            set { _status = value; }
        }
        /// <summary>
        /// battleType follows the same pairing: RANKING is left off the wire and restored by the
        /// initializer.
        /// </summary>
        private BattleTypeProto _battleType = BattleTypeProto.RANKING;
        [ProtoMember(5, IsRequired = false, Name = @"battleType", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(BattleTypeProto.RANKING)]
        public BattleTypeProto battleType
        {
            get { return _battleType; }
            set { _battleType = value; }
        }

        [ProtoContract(Name = @"TeamStatusProto")]
        public enum TeamStatusProto
        {
            [ProtoEnum(Name = @"READY", Value = 1)]
            READY = 1,
            [ProtoEnum(Name = @"IN_MATCH", Value = 2)]
            IN_MATCH = 2,
            [ProtoEnum(Name = @"IN_GAME", Value = 3)]
            IN_GAME = 3,
        }

        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
