/*
 * Reply to the switch request, holding one required code. ROOM_NOT_FOUND = 3 is the value besides
 * NONE and SUCCESS.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"SwitchToLockstepTcpProtoResponse")]
    public class SwitchToLockstepTcpProtoResponse : IExtensible
    {
        /// <summary>
        /// Written as a varint of the numeric enum value, even though it is the only field.
        /// </summary>
        private SwitchToLockstepTcpProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public SwitchToLockstepTcpProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }

        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"ROOM_NOT_FOUND", Value = 3)]
            ROOM_NOT_FOUND = 3,
        }
        /// <summary>
        /// Stores unknown fields so they survive a round trip.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
