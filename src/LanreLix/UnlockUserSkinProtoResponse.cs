/*
 * Reply to unlocking a skin. It holds a required code with four values and an optional coin
 * balance. coin has a DefaultValue of 0, so it is left off the wire when it is 0 and reads as 0
 * when absent.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// coin is the balance after paying.
    /// </summary>
    [Serializable, ProtoContract(Name = @"UnlockUserSkinProtoResponse")]
    public class UnlockUserSkinProtoResponse : IExtensible
    {
        /// <summary>
        /// Values run from 1 to 4. NOT_ENOUGH_COIN and ALREADY_OWNED are both values besides
        /// SUCCESS, so check the code before using coin.
        /// </summary>
        private UnlockUserSkinProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public UnlockUserSkinProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// This is a balance after paying, not a price. For example, a client holding 500 coin that
        /// receives 300 should store 300. A reply that leaves coin out reads as 0.
        /// </summary>
        private int _coin;
        [ProtoMember(2, IsRequired = false, Name = @"coin", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int coin
        {
            get { return _coin; }
            set { _coin = value; }
        }

        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"NOT_ENOUGH_COIN", Value = 3)]
            NOT_ENOUGH_COIN = 3,
            [ProtoEnum(Name = @"ALREADY_OWNED", Value = 4)]
            ALREADY_OWNED = 4,
        }
        /// <summary>
        /// Unknown fields read from the wire are kept here.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
