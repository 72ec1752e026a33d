/*
 * Reports that a user lost a battle in a room, along with two counters named kill and heavy. All
 * four fields are required int32 values sent as plain varints, so each one is written even when it
 * is zero.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"LoseGameProtoRequest")]
    public class LoseGameProtoRequest : IExtensible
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
        /// <summary>
        /// Under TwosComplement, a negative kill or heavy count would take ten bytes on the wire,
        /// so these are best kept non-negative.
        /// </summary>
        private int _kill;
        [ProtoMember(3, IsRequired = true, Name = @"kill", DataFormat = DataFormat.TwosComplement)]
        public int kill
        {
            get { return _kill; }
            set { _kill = value; }
        }
        private int _heavy;
        [ProtoMember(4, IsRequired = true, Name = @"heavy", DataFormat = DataFormat.TwosComplement)]
        public int heavy
        {
            get { return _heavy; }
            set { _heavy = value; }
        }
        /// <summary>
        /// Unknown fields read from the wire are stored here and written back unchanged.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
