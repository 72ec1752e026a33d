/*
 * Same shape as the game-channel heartbeat: only userId, as required tag 1. The two messages
 * differ only in their contract name.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Keeps the room channel alive. No reply is expected.
    /// </summary>
    [Serializable, ProtoContract(Name = @"HeartbeatRoomChannelProtoRequest")]
    public class HeartbeatRoomChannelProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// Keeps undeclared tags so a re-serialize writes them back.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
