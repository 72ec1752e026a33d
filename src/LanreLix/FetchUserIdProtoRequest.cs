/*
 * Carries the account name and id plus three device strings. Every member is marked required,
 * under tags 1 to 5.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Maps the HTTP account to the game user id. Sent before any user id is known.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FetchUserIdProtoRequest")]
    public class FetchUserIdProtoRequest : IExtensible
    {
        /// <summary>
        /// Required string under tag 1. The field stays null until it is assigned.
        /// </summary>
        private string _account;
        [ProtoMember(1, IsRequired = true, Name = @"account", DataFormat = DataFormat.Default)]
        public string account
        {
            get { return _account; }
            set { _account = value; }
        }
        /// <summary>
        /// accountId travels as a varint under tag 2, beside the account string.
        /// </summary>
        private int _accountId;
        [ProtoMember(2, IsRequired = true, Name = @"accountId", DataFormat = DataFormat.TwosComplement)]
        public int accountId
        {
            get { return _accountId; }
            set { _accountId = value; }
        }
        /// <summary>
        /// deviceId, deviceType and os (tags 3 to 5) are free-form strings. The code puts no format
        /// or length rule on them.
        /// </summary>
        private string _deviceId;
        [ProtoMember(3, IsRequired = true, Name = @"deviceId", DataFormat = DataFormat.Default)]
        public string deviceId
        {
            get { return _deviceId; }
            set { _deviceId = value; }
        }
        private string _deviceType;
        [ProtoMember(4, IsRequired = true, Name = @"deviceType", DataFormat = DataFormat.Default)]
        public string deviceType
        {
            get { return _deviceType; }
            set { _deviceType = value; }
        }
        private string _os;
        [ProtoMember(5, IsRequired = true, Name = @"os", DataFormat = DataFormat.Default)]
        public string os
        {
            get { return _os; }
            set { _os = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
