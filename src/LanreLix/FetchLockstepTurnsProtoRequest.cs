/*
 * Asks room roomId to resend a range of lockstep turns to userId. All four ints are required, so
 * each is always written, even 0.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Asks the room for the turns fromIndex..toIndex that did not arrive.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FetchLockstepTurnsProtoRequest")]
    public class FetchLockstepTurnsProtoRequest : IExtensible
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
        private int _fromIndex;
        /// <summary>
        /// First turn index of the range. A first index of 0 is still sent, because the field is
        /// required.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"fromIndex", DataFormat = DataFormat.TwosComplement)]
        public int fromIndex
        {
            get { return _fromIndex; }
            set { _fromIndex = value; }
        }
        private int _toIndex;
        /// <summary>
        /// Last turn index of the range. This class does not check that it is not below fromIndex,
        /// nor does it say whether the end is inclusive.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"toIndex", DataFormat = DataFormat.TwosComplement)]
        public int toIndex
        {
            get { return _toIndex; }
            set { _toIndex = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
