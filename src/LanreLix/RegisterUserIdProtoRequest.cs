/*
 * Pairs a required userId varint with a required deviceId string.
 * RegisterUserIdRoomChannelProtoRequest has the same two fields in the same order, but for the
 * room channel.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Binds the game channel connection to the user.
    /// </summary>
    [Serializable, ProtoContract(Name = @"RegisterUserIdProtoRequest")]
    public class RegisterUserIdProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// The string is sent length-prefixed in UTF-8, and because it is required it is written
        /// even when empty.
        /// </summary>
        private string _deviceId;
        [ProtoMember(2, IsRequired = true, Name = @"deviceId", DataFormat = DataFormat.Default)]
        public string deviceId
        {
            get { return _deviceId; }
            set { _deviceId = value; }
        }
        /// <summary>
        /// Unknown fields are kept here.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
