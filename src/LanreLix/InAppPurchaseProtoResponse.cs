/*
 * Reply to a purchase request, made of a single required code that says whether the purchase went
 * through or why not.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"InAppPurchaseProtoResponse")]
    public class InAppPurchaseProtoResponse : IExtensible
    {
        /// <summary>
        /// Starts at 0, which no member uses, so the sender needs to set it. Required tag 1 is
        /// always written.
        /// </summary>
        private InAppPurchaseProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public InAppPurchaseProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// Values start at 1. Only the number travels, so the numbers must match the peer's enum.
        /// </summary>
        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"INVALID_RECEIPT", Value = 3)]
            INVALID_RECEIPT = 3,
            [ProtoEnum(Name = @"TRANSACTION_USED", Value = 4)]
            TRANSACTION_USED = 4,
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
