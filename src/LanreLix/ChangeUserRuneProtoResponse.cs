/*
 * Reply to a rune change, with a single code for success, a rune the user lacks, or a bad slot.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"ChangeUserRuneProtoResponse")]
    public class ChangeUserRuneProtoResponse : IExtensible
    {
        private ChangeUserRuneProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public ChangeUserRuneProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// Members start at 1; a fresh reply holds 0 in code, which names no member.
        /// </summary>
        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"RUNE_NOT_OWNED", Value = 3)]
            RUNE_NOT_OWNED = 3,
            [ProtoEnum(Name = @"INVALID_SLOT", Value = 4)]
            INVALID_SLOT = 4,
        }
        /// <summary>
        /// Holds unknown fields read from the wire so a re-written message keeps them.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
