/*
 * Reply to a team invite: a single required ResponseCode.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"InvitePlayerIntoTeamProtoResponse")]
    public class InvitePlayerIntoTeamProtoResponse : IExtensible
    {
        /// <summary>
        /// 0 at first, which matches no member, so set it before sending.
        /// </summary>
        private InvitePlayerIntoTeamProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public InvitePlayerIntoTeamProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// Only the number crosses the wire. Renaming a member changes nothing there, but
        /// renumbering breaks agreement with the other side's enum.
        /// </summary>
        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"PLAYER_NOT_FOUND", Value = 3)]
            PLAYER_NOT_FOUND = 3,
            [ProtoEnum(Name = @"PLAYER_OFFLINE", Value = 4)]
            PLAYER_OFFLINE = 4,
            [ProtoEnum(Name = @"TEAM_FULL", Value = 5)]
            TEAM_FULL = 5,
        }
        /// <summary>
        /// Holds undeclared tags for re-serialization.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
