/*
 * Reply to binding the game channel. It holds one required code: SUCCESS, USER_NOT_FOUND or NONE.
 * USER_NOT_FOUND differs from the room-channel reply, which uses NOT_IN_ROOM instead.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"RegisterUserIdProtoResponse")]
    public class RegisterUserIdProtoResponse : IExtensible
    {
        /// <summary>
        /// Sent as a varint of the enum number, from 1 to 3, and written even though it is the only
        /// field.
        /// </summary>
        private RegisterUserIdProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public RegisterUserIdProtoResponse.ResponseCode code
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
            [ProtoEnum(Name = @"USER_NOT_FOUND", Value = 3)]
            USER_NOT_FOUND = 3,
        }
        /// <summary>
        /// Holds unknown fields for round trips.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
