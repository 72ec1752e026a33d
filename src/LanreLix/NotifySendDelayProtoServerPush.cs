/*
 * Server push that carries one value, the server's current turn index, as a required varint in
 * field 1.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"NotifySendDelayProtoServerPush")]
    public class NotifySendDelayProtoServerPush : IExtensible
    {
        /// <summary>
        /// The turn index is an int. A negative value would still serialize, costing ten bytes as a
        /// TwosComplement varint.
        /// </summary>
        private int _currentServerTurnIdx;
        [ProtoMember(1, IsRequired = true, Name = @"currentServerTurnIdx", DataFormat = DataFormat.TwosComplement)]
        public int currentServerTurnIdx
        {
            get { return _currentServerTurnIdx; }
            set { _currentServerTurnIdx = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
