using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Ack of a UDP message, sent both ways. requestId is the envelope requestId of the message acked.
    /// </summary>
    [Serializable, ProtoContract(Name = @"UdpAckProto")]
    public class UdpAckProto : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private int _requestId;
        [ProtoMember(2, IsRequired = true, Name = @"requestId", DataFormat = DataFormat.TwosComplement)]
        public int requestId
        {
            get { return _requestId; }
            set { _requestId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
