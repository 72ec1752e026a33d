/*
 * Reply carrying the user's profile: scalar stats, nickname, skin in use, ranking, and four
 * repeated fields for skins, runes, rune storage and friends. Each optional scalar has a
 * DefaultValue that matches its initializer. Zeros and the empty nickname are therefore left off
 * the wire, and the receiver sees them as 0 or "". The repeated fields are get-only lists that
 * protobuf-net fills in place, so a list missing from the wire decodes as empty, not null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Everything the client keeps of the user. userRune has one entry per rune slot, 0 for an
    /// empty slot.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FetchUserProfileProtoResponse")]
    public class FetchUserProfileProtoResponse : IExtensible
    {
        /// <summary>
        /// Required tag 1. It is 0 at first, which no member uses, so it must be set.
        /// </summary>
        private FetchUserProfileProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public FetchUserProfileProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        private int _level;
        /// <summary>
        /// level through trophy (tags 2 to 7) share one rule: a 0 is not written, and an absent tag
        /// reads back as 0. The receiver therefore cannot tell a real 0 from a missing field.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"level", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        private int _exp;
        [ProtoMember(3, IsRequired = false, Name = @"exp", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int exp
        {
            get { return _exp; }
            set { _exp = value; }
        }
        private int _coin;
        [ProtoMember(4, IsRequired = false, Name = @"coin", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int coin
        {
            get { return _coin; }
            set { _coin = value; }
        }
        private int _crystal;
        [ProtoMember(5, IsRequired = false, Name = @"crystal", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int crystal
        {
            get { return _crystal; }
            set { _crystal = value; }
        }
        private int _diamond;
        [ProtoMember(6, IsRequired = false, Name = @"diamond", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int diamond
        {
            get { return _diamond; }
            set { _diamond = value; }
        }
        private int _trophy;
        [ProtoMember(7, IsRequired = false, Name = @"trophy", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int trophy
        {
            get { return _trophy; }
            set { _trophy = value; }
        }
        /// <summary>
        /// Set to "" to match DefaultValue(""). An empty nickname is skipped on the wire, and the
        /// receiver gets "" rather than null.
        /// </summary>
        private string _nickname = "";
        [ProtoMember(8, IsRequired = false, Name = @"nickname", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }
        private int _skinInUse;
        [ProtoMember(9, IsRequired = false, Name = @"skinInUse", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int skinInUse
        {
            get { return _skinInUse; }
            set { _skinInUse = value; }
        }
        /// <summary>
        /// ranking is a plain int like the stats: 0 is omitted and reads back as 0.
        /// </summary>
        private int _ranking;
        [ProtoMember(10, IsRequired = false, Name = @"ranking", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int ranking
        {
            get { return _ranking; }
            set { _ranking = value; }
        }
        /// <summary>
        /// Each entry pairs a skin with its owned flag. Entries go as nested messages under tag 11,
        /// one per element, in list order.
        /// </summary>
        private readonly List<FetchUserProfileProtoResponse.UserSkinProto> _userSkin = new List<FetchUserProfileProtoResponse.UserSkinProto>();
        [ProtoMember(11, Name = @"userSkin", DataFormat = DataFormat.Default)]
        public List<FetchUserProfileProtoResponse.UserSkinProto> userSkin
        {
            get { return _userSkin; }
        }
        /// <summary>
        /// Positional: index i is rune slot i. Entries must keep their order, and an empty slot is
        /// sent as 0 rather than dropped. Each value goes as its own tag 12 varint.
        /// </summary>
        private readonly List<int> _userRune = new List<int>();
        [ProtoMember(12, Name = @"userRune", DataFormat = DataFormat.TwosComplement)]
        public List<int> userRune
        {
            get { return _userRune; }
        }
        /// <summary>
        /// UserRuneStorageProto entries go as nested messages under tag 13, in list order.
        /// </summary>
        private readonly List<UserRuneStorageProto> _userRuneStorage = new List<UserRuneStorageProto>();
        [ProtoMember(13, Name = @"userRuneStorage", DataFormat = DataFormat.Default)]
        public List<UserRuneStorageProto> userRuneStorage
        {
            get { return _userRuneStorage; }
        }
        private int _remainingRankingBattleCount;
        /// <summary>
        /// Optional like the stats above: 0 is omitted, and an absent tag decodes as 0.
        /// </summary>
        [ProtoMember(14, IsRequired = false, Name = @"remainingRankingBattleCount", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int remainingRankingBattleCount
        {
            get { return _remainingRankingBattleCount; }
            set { _remainingRankingBattleCount = value; }
        }
        /// <summary>
        /// Sent unpacked under tag 15. Duplicates stay as sent, because a List does no
        /// de-duplication.
        /// </summary>
        private readonly List<int> _userFriends = new List<int>();
        [ProtoMember(15, Name = @"userFriends", DataFormat = DataFormat.TwosComplement)]
        public List<int> userFriends
        {
            get { return _userFriends; }
        }

        /// <summary>
        /// A skin and whether the user owns it.
        /// </summary>
        [Serializable, ProtoContract(Name = @"UserSkinProto")]
        public class UserSkinProto : IExtensible
        {
            /// <summary>
            /// Both members are required, so skin and owned are written even when they are 0 or
            /// false.
            /// </summary>
            private int _skin;
            [ProtoMember(1, IsRequired = true, Name = @"skin", DataFormat = DataFormat.TwosComplement)]
            public int skin
            {
                get { return _skin; }
                set { _skin = value; }
            }
            /// <summary>
            /// The bool goes as a varint 0 or 1 under tag 2.
            /// </summary>
            private bool _owned;
            [ProtoMember(2, IsRequired = true, Name = @"owned", DataFormat = DataFormat.Default)]
            public bool owned
            {
                get { return _owned; }
                set { _owned = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"USER_NOT_FOUND", Value = 3)]
            USER_NOT_FOUND = 3,
        }
        /// <summary>
        /// Unknown tags read with this message are kept here and written back when it is serialized
        /// again.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
