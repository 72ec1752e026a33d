/*
 * Reply to a nickname change. Its code separates success from a name already in use and a name
 * refused as invalid.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"ChangeNicknameProtoResponse")]
    public class ChangeNicknameProtoResponse : IExtensible
    {
        private ChangeNicknameProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public ChangeNicknameProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// Two failures are listed, NICKNAME_TAKEN as 3 and INVALID_NICKNAME as 4. NONE is 1, and a
        /// code never set stays 0.
        /// </summary>
        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"NICKNAME_TAKEN", Value = 3)]
            NICKNAME_TAKEN = 3,
            [ProtoEnum(Name = @"INVALID_NICKNAME", Value = 4)]
            INVALID_NICKNAME = 4,
        }
        /// <summary>
        /// Holds fields not in this contract, so they survive a read and a later write.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
