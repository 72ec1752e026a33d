/*
 * Asks to upgrade userId's rune runeId. Both ids are required and written as plain varints.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Upgrades a stored rune.
    /// </summary>
    [Serializable, ProtoContract(Name = @"ComposeUserRuneProtoRequest")]
    public class ComposeUserRuneProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private int _runeId;
        /// <summary>
        /// Goes with the response codes RUNE_NOT_OWNED and MAX_LEVEL, which refuse a rune the user
        /// lacks or one that cannot go higher.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"runeId", DataFormat = DataFormat.TwosComplement)]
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
