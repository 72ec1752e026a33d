/*
 * Reply to a treasure opening: a required result code plus optional balances and reward lists. The
 * three int fields are skipped on the wire when they are 0. The two lists are repeated fields that
 * protobuf-net fills by appending to the lists created with the object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"OpenTreasureProtoResponse")]
    public class OpenTreasureProtoResponse : IExtensible
    {
        private OpenTreasureProtoResponse.ResponseCode _code;
        /// <summary>
        /// Required, so the result code is written even when the other fields are left out.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public OpenTreasureProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        private int _coin;
        /// <summary>
        /// With DefaultValue 0 the field is omitted when coin is 0. A reader then keeps its own 0,
        /// so a zero balance and an absent field look the same.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"coin", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int coin
        {
            get { return _coin; }
            set { _coin = value; }
        }
        private int _diamond;
        /// <summary>
        /// Follows the same rule as coin: 0 is not written and reads back as 0.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name = @"diamond", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int diamond
        {
            get { return _diamond; }
            set { _diamond = value; }
        }
        private int _awardCoin;
        /// <summary>
        /// Follows the same omit-on-zero rule as coin and diamond.
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name = @"awardCoin", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int awardCoin
        {
            get { return _awardCoin; }
            set { _awardCoin = value; }
        }
        /// <summary>
        /// Each element is written as its own field-5 varint, because the member is not marked
        /// packed. An empty list writes nothing.
        /// </summary>
        private readonly List<int> _awardRune = new List<int>();
        /// <summary>
        /// The list is readonly and exposed through a getter only, so protobuf-net adds decoded
        /// items to the existing list instead of replacing it.
        /// </summary>
        [ProtoMember(5, Name = @"awardRune", DataFormat = DataFormat.TwosComplement)]
        public List<int> awardRune
        {
            get { return _awardRune; }
        }
    
        /// <summary>
        /// Each element is encoded as a separate length-delimited sub-message under field 6, in
        /// list order.
        /// </summary>
        private readonly List<UserRuneStorageProto> _userRuneStorage = new List<UserRuneStorageProto>();
        [ProtoMember(6, Name = @"userRuneStorage", DataFormat = DataFormat.Default)]
        public List<UserRuneStorageProto> userRuneStorage
        {
            get { return _userRuneStorage; }
        }

        /// <summary>
        /// Response codes starting at 1. The two NOT_ENOUGH values distinguish which currency fell
        /// short.
        /// </summary>
        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"NOT_ENOUGH_COIN", Value = 3)]
            NOT_ENOUGH_COIN = 3,
            [ProtoEnum(Name = @"NOT_ENOUGH_DIAMOND", Value = 4)]
            NOT_ENOUGH_DIAMOND = 4,

        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
