using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Wraps one lockstep command as opaque bytes, with the user who gave it. The layout of the
    /// bytes is defined by whatever encodes and decodes the turn, not here.
    /// </summary>
    [Serializable, ProtoContract(Name = @"GeneralLockstepCommandProto")]
    public class GeneralLockstepCommandProto : IExtensible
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
        private int _userId;
        [ProtoMember(2, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
