/*
 * Reply to a skin change, carrying only a result code.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"ChangeUserSkinProtoResponse")]
    public class ChangeUserSkinProtoResponse : IExtensible
    {
        private ChangeUserSkinProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public ChangeUserSkinProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// SKIN_NOT_OWNED is the one failure listed besides NONE. A reply whose code was never set
        /// holds 0.
        /// </summary>
        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"SKIN_NOT_OWNED", Value = 3)]
            SKIN_NOT_OWNED = 3,
        }
        /// <summary>
        /// Keeps fields not in this contract so they survive a read followed by a write.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
