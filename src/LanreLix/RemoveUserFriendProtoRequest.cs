/*
 * Names a user and a friend to drop, using two required varint ints. Field 1 is the user and field
 * 2 is the friend, so swapping them would target the wrong account.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"RemoveUserFriendProtoRequest")]
    public class RemoveUserFriendProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// Written even when zero, because IsRequired is set.
        /// </summary>
        private int _friendId;
        [ProtoMember(2, IsRequired = true, Name = @"friendId", DataFormat = DataFormat.TwosComplement)]
        public int friendId
        {
            get { return _friendId; }
            set { _friendId = value; }
        }
        /// <summary>
        /// Holds unknown fields for round trips.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
