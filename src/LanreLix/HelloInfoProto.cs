using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// First UDP message of a battle (SendHelloFC): tells the lock-step server where the user is. The
    /// server acks it.
    /// </summary>
    [Serializable, ProtoContract(Name = @"HelloInfoProto")]
    public class HelloInfoProto : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private int _roomId;
        [ProtoMember(2, IsRequired = true, Name = @"roomId", DataFormat = DataFormat.TwosComplement)]
        public int roomId
        {
            get { return _roomId; }
            set { _roomId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
