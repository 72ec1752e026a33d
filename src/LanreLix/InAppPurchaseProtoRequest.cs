/*
 * Bundles the user id with the store's transaction id and receipt string, all required, as tags 1
 * to 3.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Asks the server to validate a store purchase and credit its diamonds: the store's transaction id
    /// and the receipt it gave.
    /// </summary>
    [Serializable, ProtoContract(Name = @"InAppPurchaseProtoRequest")]
    public class InAppPurchaseProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// Required string under tag 2. It stays null until it is set.
        /// </summary>
        private string _transactionId;
        [ProtoMember(2, IsRequired = true, Name = @"transactionId", DataFormat = DataFormat.Default)]
        public string transactionId
        {
            get { return _transactionId; }
            set { _transactionId = value; }
        }
        /// <summary>
        /// A plain string field, UTF-8 encoded with a length prefix like any protobuf string. The
        /// code sets no size limit on it.
        /// </summary>
        private string _receipt;
        [ProtoMember(3, IsRequired = true, Name = @"receipt", DataFormat = DataFormat.Default)]
        public string receipt
        {
            get { return _receipt; }
            set { _receipt = value; }
        }
        /// <summary>
        /// Holds undeclared tags so they are written back on re-serialize.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
