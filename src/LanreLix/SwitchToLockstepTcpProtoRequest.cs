/*
 * Asks to move the turns onto TCP. It carries the required userId and roomId varints, in the same
 * field order as ReadyForGameProtoRequest.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Asks the room to send the turns on the room channel (TCP) instead of UDP.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SwitchToLockstepTcpProtoRequest")]
    public class SwitchToLockstepTcpProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// Both ids are required, so each is written even when zero.
        /// </summary>
        private int _roomId;
        [ProtoMember(2, IsRequired = true, Name = @"roomId", DataFormat = DataFormat.TwosComplement)]
        public int roomId
        {
            get { return _roomId; }
            set { _roomId = value; }
        }
        /// <summary>
        /// Unknown fields read from the wire are kept here.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
