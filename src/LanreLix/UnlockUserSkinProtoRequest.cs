/*
 * Names a user and the skin to unlock, using two required varint ints. Field 1 is the user and
 * field 2 is the skin.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"UnlockUserSkinProtoRequest")]
    public class UnlockUserSkinProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// Written even when zero; under TwosComplement a negative id would take ten bytes on the
        /// wire.
        /// </summary>
        private int _skinId;
        [ProtoMember(2, IsRequired = true, Name = @"skinId", DataFormat = DataFormat.TwosComplement)]
        public int skinId
        {
            get { return _skinId; }
            set { _skinId = value; }
        }
        /// <summary>
        /// Keeps unknown wire fields.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
