/*
 * Asks to put runeId into one of userId's rune slots. All three ints are required, so each is
 * written even when it is 0.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Puts a rune in a slot; runeId 0 takes the slot's rune off.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ChangeUserRuneProtoRequest")]
    public class ChangeUserRuneProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private int _slot;
        /// <summary>
        /// A slot number. The response code INVALID_SLOT covers a slot that is out of range.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"slot", DataFormat = DataFormat.TwosComplement)]
        public int slot
        {
            get { return _slot; }
            set { _slot = value; }
        }
        private int _runeId;
        /// <summary>
        /// Being required matters here. A runeId of 0 still goes on the wire, so "take the rune
        /// off" is sent and not mistaken for a missing field.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"runeId", DataFormat = DataFormat.TwosComplement)]
        public int runeId
        {
            get { return _runeId; }
            set { _runeId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
