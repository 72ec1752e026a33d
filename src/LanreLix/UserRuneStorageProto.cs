/*
 * A protobuf-net message of two required ints. Both are always written as plain varints, even at
 * zero, so rune 5 with count 3 takes four bytes: a one-byte tag and a one-byte value for each
 * field.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// One stack of stored runes: the rune id and how many the user has.
    /// </summary>
    [Serializable, ProtoContract(Name = @"UserRuneStorageProto")]
    public class UserRuneStorageProto : IExtensible
    {
        private int _rune;
        [ProtoMember(1, IsRequired = true, Name = @"rune", DataFormat = DataFormat.TwosComplement)]
        public int rune
        {
            get { return _rune; }
            set { _rune = value; }
        }
        private int _count;
        [ProtoMember(2, IsRequired = true, Name = @"count", DataFormat = DataFormat.TwosComplement)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }
        /// <summary>
        /// Keeps any fields read with tags other than 1 and 2, so writing the message again passes
        /// them on.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
