using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Wraps one lockstep command as opaque bytes. Their layout is defined by whatever encodes and
    /// decodes the turn, not here.
    /// </summary>
    [Serializable, ProtoContract(Name = @"MyLockstepCommandProto")]
    public class MyLockstepCommandProto : IExtensible
    {
        private byte[] _data;
        /// <summary>
        /// Required, so a null array cannot be serialized. Send an empty array for a command with
        /// no payload.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"data", DataFormat = DataFormat.Default)]
        public byte[] data
        {
            get { return _data; }
            set { _data = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
