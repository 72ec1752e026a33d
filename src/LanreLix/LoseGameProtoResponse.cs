/*
 * Answers LoseGameProtoRequest with a required result code followed by eleven optional ints.
 * Fields 2 to 8 hold the ranking, the separate awards and the gains. Fields 9 to 12 hold the coin,
 * level, exp and trophy totals. Each optional field has a DefaultValue of 0, so protobuf-net
 * leaves it out when it is 0, and a reader gets 0 when it is absent. A zero and a missing value
 * therefore look the same.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// The awards of the battle and the user's totals after them.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LoseGameProtoResponse")]
    public class LoseGameProtoResponse : IExtensible
    {
        /// <summary>
        /// Check this before reading the rest. Because absent fields read as 0, a reply with no
        /// awards at all cannot be told apart from one whose awards are all zero.
        /// </summary>
        private LoseGameProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public LoseGameProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        private int _ranking;
        [ProtoMember(2, IsRequired = false, Name = @"ranking", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int ranking
        {
            get { return _ranking; }
            set { _ranking = value; }
        }
        /// <summary>
        /// rankAward, killAward, timeAward and heavyAward are separate amounts. The contract holds
        /// no sum of them, so any total shown to the user must be added up by the reader.
        /// </summary>
        private int _rankAward;
        [ProtoMember(3, IsRequired = false, Name = @"rankAward", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int rankAward
        {
            get { return _rankAward; }
            set { _rankAward = value; }
        }
        private int _killAward;
        [ProtoMember(4, IsRequired = false, Name = @"killAward", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int killAward
        {
            get { return _killAward; }
            set { _killAward = value; }
        }
        private int _timeAward;
        [ProtoMember(5, IsRequired = false, Name = @"timeAward", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int timeAward
        {
            get { return _timeAward; }
            set { _timeAward = value; }
        }
        private int _heavyAward;
        [ProtoMember(6, IsRequired = false, Name = @"heavyAward", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int heavyAward
        {
            get { return _heavyAward; }
            set { _heavyAward = value; }
        }
        private int _gainExp;
        [ProtoMember(7, IsRequired = false, Name = @"gainExp", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int gainExp
        {
            get { return _gainExp; }
            set { _gainExp = value; }
        }
        /// <summary>
        /// This is a change rather than a total. A negative delta is still written as a varint,
        /// which takes ten bytes under TwosComplement.
        /// </summary>
        private int _deltaTrophy;
        [ProtoMember(8, IsRequired = false, Name = @"deltaTrophy", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int deltaTrophy
        {
            get { return _deltaTrophy; }
            set { _deltaTrophy = value; }
        }
        /// <summary>
        /// From this field on, the values are totals after the awards. For example, a client can
        /// replace its stored coin with this value instead of adding the awards to its old balance.
        /// </summary>
        private int _coin;
        [ProtoMember(9, IsRequired = false, Name = @"coin", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int coin
        {
            get { return _coin; }
            set { _coin = value; }
        }
        private int _level;
        [ProtoMember(10, IsRequired = false, Name = @"level", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        private int _exp;
        [ProtoMember(11, IsRequired = false, Name = @"exp", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int exp
        {
            get { return _exp; }
            set { _exp = value; }
        }
        private int _trophy;
        [ProtoMember(12, IsRequired = false, Name = @"trophy", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int trophy
        {
            get { return _trophy; }
            set { _trophy = value; }
        }

        /// <summary>
        /// The enum is nested, so its C# type is distinct from the other responses' ResponseCode
        /// enums even though its proto name is the same. Its values run from 1 to 3.
        /// </summary>
        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"ROOM_NOT_FOUND", Value = 3)]
            ROOM_NOT_FOUND = 3,
        }
        /// <summary>
        /// Holds unknown fields, so extra data survives a round trip.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
