using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// A turn relayed by the server, on UDP or, after the switch to TCP, on the room channel.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LockstepTurnProtoServerPush")]
    public class LockstepTurnProtoServerPush : IExtensible
    {
        private LockstepTurnProto _lockstepTurn;
        [ProtoMember(1, IsRequired = true, Name = @"lockstepTurn", DataFormat = DataFormat.Default)]
        public LockstepTurnProto lockstepTurn
        {
            get { return _lockstepTurn; }
            set { _lockstepTurn = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
