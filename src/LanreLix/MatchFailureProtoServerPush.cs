/*
 * Carries a server-pushed match failure notice as a single required result code, serialized by
 * protobuf-net as field 1.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"MatchFailureProtoServerPush")]
    public class MatchFailureProtoServerPush : IExtensible
    {
        private MatchFailureProtoServerPush.ResponseCode _code;
        /// <summary>
        /// Being required, the code is written on every serialize, including when it holds the
        /// first enum value.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public MatchFailureProtoServerPush.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// Values start at 1, not 0. NONE is sent as 1 and SUCCESS as 2.
        /// </summary>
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
