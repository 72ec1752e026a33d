/*
 * Reply to a kick request, holding only a required ResponseCode.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"KickTeamMemberProtoResponse")]
    public class KickTeamMemberProtoResponse : IExtensible
    {
        /// <summary>
        /// Starts at 0, which is not a member, so it needs setting. Tag 1 is always written.
        /// </summary>
        private KickTeamMemberProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public KickTeamMemberProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// NOT_TEAM_LEADER and NOT_IN_TEAM are the two cases besides NONE and SUCCESS. The numbers
        /// 1 to 4 are what travel, so keep them stable.
        /// </summary>
        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"NOT_TEAM_LEADER", Value = 3)]
            NOT_TEAM_LEADER = 3,
            [ProtoEnum(Name = @"NOT_IN_TEAM", Value = 4)]
            NOT_IN_TEAM = 4,
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
