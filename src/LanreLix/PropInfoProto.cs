/*
 * Pairs a prop id with a count, both required int varints in fields 1 and 2.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"PropInfoProto")]
    public class PropInfoProto : IExtensible
    {
        private int _propId;
        [ProtoMember(1, IsRequired = true, Name = @"propId", DataFormat = DataFormat.TwosComplement)]
        public int propId
        {
            get { return _propId; }
            set { _propId = value; }
        }
        private int _propCount;
        /// <summary>
        /// The count is a signed int, and the class places no lower bound on it.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"propCount", DataFormat = DataFormat.TwosComplement)]
        public int propCount
        {
            get { return _propCount; }
            set { _propCount = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
