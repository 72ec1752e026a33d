/*
 * Reply to an add-friend request. It carries a result code, always written as field 1, and an
 * optional friend id as field 2.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// friendId is the player added.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AddUserFriendProtoResponse")]
    public class AddUserFriendProtoResponse : IExtensible
    {
        private AddUserFriendProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public AddUserFriendProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        private int _friendId;
        /// <summary>
        /// With IsRequired false and DefaultValue 0, protobuf-net skips this field when it holds 0.
        /// A reader that finds it absent also gets 0, so "0" and "not sent" look the same on
        /// arrival.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"friendId", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int friendId
        {
            get { return _friendId; }
            set { _friendId = value; }
        }

        /// <summary>
        /// NONE is 1, not 0. A reply whose code was never set therefore holds a value no member
        /// names.
        /// </summary>
        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"PLAYER_NOT_FOUND", Value = 3)]
            PLAYER_NOT_FOUND = 3,
            [ProtoEnum(Name = @"ALREADY_FRIEND", Value = 4)]
            ALREADY_FRIEND = 4,
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
