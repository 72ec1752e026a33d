/*
 * Answers the sign-in with a required code and three optional balances: coin, crystal and diamond.
 * Each balance has a DefaultValue of 0, so it is left off the wire when it is 0 and reads as 0
 * when absent. A balance of zero and a missing balance look alike.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// The balances after today's award.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SignProtoResponse")]
    public class SignProtoResponse : IExtensible
    {
        /// <summary>
        /// Check this first. On ALREADY_SIGNED the balances may be absent, and they would then read
        /// as 0 rather than as the user's real totals.
        /// </summary>
        private SignProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public SignProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// These are balances, not amounts awarded. For example, a client holding 100 coin that
        /// receives coin = 150 should store 150, not 250.
        /// </summary>
        private int _coin;
        [ProtoMember(2, IsRequired = false, Name = @"coin", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int coin
        {
            get { return _coin; }
            set { _coin = value; }
        }
        private int _crystal;
        [ProtoMember(3, IsRequired = false, Name = @"crystal", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int crystal
        {
            get { return _crystal; }
            set { _crystal = value; }
        }
        private int _diamond;
        [ProtoMember(4, IsRequired = false, Name = @"diamond", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int diamond
        {
            get { return _diamond; }
            set { _diamond = value; }
        }

        /// <summary>
        /// Values run from 1 to 3, and ALREADY_SIGNED = 3 is the only one besides NONE and SUCCESS.
        /// </summary>
        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"ALREADY_SIGNED", Value = 3)]
            ALREADY_SIGNED = 3,
        }
        /// <summary>
        /// Unknown fields are kept for round trips.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
