/*
 * Sign-in request that carries only the required userId varint. SignProtoResponse carries the
 * outcome and balances.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Signs in for today.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SignProtoRequest")]
    public class SignProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// Holds unknown wire fields.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
