/*
 * Player summary with seven required fields: user id, level, trophy, nickname, skin in use,
 * ranking and online flag. protobuf-net writes every field on each serialize, even those equal to
 * 0 or false.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"PlayerInfoProto")]
    public class PlayerInfoProto : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private int _level;
        [ProtoMember(2, IsRequired = true, Name = @"level", DataFormat = DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        private int _trophy;
        [ProtoMember(3, IsRequired = true, Name = @"trophy", DataFormat = DataFormat.TwosComplement)]
        public int trophy
        {
            get { return _trophy; }
            set { _trophy = value; }
        }
        private string _nickname;
        /// <summary>
        /// The nickname is sent as a length-delimited UTF-8 string in field 4.
        /// </summary>
        [ProtoMember(4, IsRequired = true, Name = @"nickname", DataFormat = DataFormat.Default)]
        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }
        private int _skinInUse;
        /// <summary>
        /// skinInUse is a plain int with no enum, so any number is carried unchanged.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name = @"skinInUse", DataFormat = DataFormat.TwosComplement)]
        public int skinInUse
        {
            get { return _skinInUse; }
            set { _skinInUse = value; }
        }
        private int _ranking;
        /// <summary>
        /// ranking is sent as an int varint. A negative value would cost ten bytes.
        /// </summary>
        [ProtoMember(6, IsRequired = true, Name = @"ranking", DataFormat = DataFormat.TwosComplement)]
        public int ranking
        {
            get { return _ranking; }
            set { _ranking = value; }
        }
        private bool _online;
        /// <summary>
        /// A bool goes on the wire as varint 0 or 1. Because the field is required, false is still
        /// written.
        /// </summary>
        [ProtoMember(7, IsRequired = true, Name = @"online", DataFormat = DataFormat.Default)]
        public bool online
        {
            get { return _online; }
            set { _online = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
