/*
 * Reply to an accept request. Its one field, code, tells a joined team apart from a missing or
 * full one.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"AcceptInvitationProtoResponse")]
    public class AcceptInvitationProtoResponse : IExtensible
    {
        private AcceptInvitationProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public AcceptInvitationProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// Members start at 1, so a new reply holds 0 in code until it is set. No member is named
        /// 0.
        /// </summary>
        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"TEAM_NOT_FOUND", Value = 3)]
            TEAM_NOT_FOUND = 3,
            [ProtoEnum(Name = @"TEAM_FULL", Value = 4)]
            TEAM_FULL = 4,
        }
        /// <summary>
        /// Keeps fields this contract does not know, so they are not lost when the message is
        /// written again. protobuf-net creates it only when asked with createIfMissing.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
