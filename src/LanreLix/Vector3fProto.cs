/*
 * A protobuf-net message of three required floats, each written as a fixed four-byte field
 * whatever its value. Every vector therefore takes 15 bytes: a one-byte tag and four bytes of data
 * for each axis.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// A position as three floats.
    /// </summary>
    [Serializable, ProtoContract(Name = @"Vector3fProto")]
    public class Vector3fProto : IExtensible
    {
        private float _x;
        [ProtoMember(1, IsRequired = true, Name = @"x", DataFormat = DataFormat.FixedSize)]
        public float x
        {
            get { return _x; }
            set { _x = value; }
        }
        private float _y;
        [ProtoMember(2, IsRequired = true, Name = @"y", DataFormat = DataFormat.FixedSize)]
        public float y
        {
            get { return _y; }
            set { _y = value; }
        }
        private float _z;
        [ProtoMember(3, IsRequired = true, Name = @"z", DataFormat = DataFormat.FixedSize)]
        public float z
        {
            get { return _z; }
            set { _z = value; }
        }
        /// <summary>
        /// Holds any fields read with tags other than 1 to 3, so they are written back out.
        /// protobuf-net creates it only when it is asked with createIfMissing set.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
