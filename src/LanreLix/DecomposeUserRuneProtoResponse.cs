/*
 * Reply to a rune decompose. It carries a result code and an optional crystal balance.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// crystal is the balance after the gain.
    /// </summary>
    [Serializable, ProtoContract(Name = @"DecomposeUserRuneProtoResponse")]
    public class DecomposeUserRuneProtoResponse : IExtensible
    {
        private DecomposeUserRuneProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public DecomposeUserRuneProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        private int _crystal;
        /// <summary>
        /// Skipped on the wire when it is 0, and read back as 0 when absent. A reply that left it
        /// out and one that sent a 0 balance are therefore the same once read.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"crystal", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int crystal
        {
            get { return _crystal; }
            set { _crystal = value; }
        }

        /// <summary>
        /// RUNE_NOT_OWNED is the only failure listed. A reply whose code was never set holds 0,
        /// which no member names.
        /// </summary>
        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"RUNE_NOT_OWNED", Value = 3)]
            RUNE_NOT_OWNED = 3,
        }
        /// <summary>
        /// Holds unknown fields so they are not dropped when the reply is written again.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
