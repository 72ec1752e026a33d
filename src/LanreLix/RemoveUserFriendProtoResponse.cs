/*
 * Reply to removing a friend. It carries one required code, where NOT_FRIEND = 3 is the value
 * besides NONE and SUCCESS.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"RemoveUserFriendProtoResponse")]
    public class RemoveUserFriendProtoResponse : IExtensible
    {
        /// <summary>
        /// Written as a varint of the enum number, so its only wire values are 1, 2 and 3.
        /// </summary>
        private RemoveUserFriendProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public RemoveUserFriendProtoResponse.ResponseCode code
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
            [ProtoEnum(Name = @"NOT_FRIEND", Value = 3)]
            NOT_FRIEND = 3,
        }
        /// <summary>
        /// Keeps unknown wire fields so they are passed on unchanged.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
