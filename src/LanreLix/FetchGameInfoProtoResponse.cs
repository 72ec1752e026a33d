/*
 * Carries the starting state of a battle room. It holds a code, two repeated lists of nested
 * messages and an optional gas start position. SupplyBoxInfoProto pairs a box number with a prop,
 * and SpawnPointInfoProto pairs a spawn point number with a RoomPlayerInfoProto. Each of these
 * nested classes is its own protobuf message with its own extension store. The two lists are
 * read-only properties: protobuf-net fills them by adding items to the list each new response
 * already holds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// The battle's set-up: what each supply box holds, who spawns where, and where the gas starts.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FetchGameInfoProtoResponse")]
    public class FetchGameInfoProtoResponse : IExtensible
    {
        private FetchGameInfoProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public FetchGameInfoProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// A repeated field with no IsRequired. An empty list writes nothing, and each box is
        /// written as its own length-prefixed entry under field 2.
        /// </summary>
        private readonly List<FetchGameInfoProtoResponse.SupplyBoxInfoProto> _supplyBoxes = new List<FetchGameInfoProtoResponse.SupplyBoxInfoProto>();
        [ProtoMember(2, Name = @"supplyBoxes", DataFormat = DataFormat.Default)]
        public List<FetchGameInfoProtoResponse.SupplyBoxInfoProto> supplyBoxes
        {
            get { return _supplyBoxes; }
        }
        /// <summary>
        /// Same scheme as supplyBoxes, under field 3. Readers look a player's spawn point up
        /// through these entries.
        /// </summary>
        private readonly List<FetchGameInfoProtoResponse.SpawnPointInfoProto> _spawnInfo = new List<FetchGameInfoProtoResponse.SpawnPointInfoProto>();
        [ProtoMember(3, Name = @"spawnInfo", DataFormat = DataFormat.Default)]
        public List<FetchGameInfoProtoResponse.SpawnPointInfoProto> spawnInfo
        {
            get { return _spawnInfo; }
        }
        private Vector3fProto _gasStartPos = null;
        /// <summary>
        /// Optional with default null. protobuf-net writes nothing when it is null, and a reader
        /// that finds no field 4 leaves it null, so check for null before using it.
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name = @"gasStartPos", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public Vector3fProto gasStartPos
        {
            get { return _gasStartPos; }
            set { _gasStartPos = value; }
        }

        /// <summary>
        /// The prop in the box SupplyBox_N, N being boxId.
        /// </summary>
        [Serializable, ProtoContract(Name = @"SupplyBoxInfoProto")]
        public class SupplyBoxInfoProto : IExtensible
        {
            private int _boxId;
            [ProtoMember(1, IsRequired = true, Name = @"boxId", DataFormat = DataFormat.TwosComplement)]
            public int boxId
            {
                get { return _boxId; }
                set { _boxId = value; }
            }
            /// <summary>
            /// Required, yet it starts as null. Set it for every box before writing the response.
            /// </summary>
            private PropInfoProto _prop;
            [ProtoMember(2, IsRequired = true, Name = @"prop", DataFormat = DataFormat.Default)]
            public PropInfoProto prop
            {
                get { return _prop; }
                set { _prop = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// The player who spawns at SpawnPoint_N, N being spawnPointId.
        /// </summary>
        [Serializable, ProtoContract(Name = @"SpawnPointInfoProto")]
        public class SpawnPointInfoProto : IExtensible
        {
            private int _spawnPointId;
            [ProtoMember(1, IsRequired = true, Name = @"spawnPointId", DataFormat = DataFormat.TwosComplement)]
            public int spawnPointId
            {
                get { return _spawnPointId; }
                set { _spawnPointId = value; }
            }
            /// <summary>
            /// Required message field that starts as null. Each entry must carry its player before
            /// the response is written.
            /// </summary>
            private FetchGameInfoProtoResponse.RoomPlayerInfoProto _roomPlayerInfo;
            [ProtoMember(2, IsRequired = true, Name = @"roomPlayerInfo", DataFormat = DataFormat.Default)]
            public FetchGameInfoProtoResponse.RoomPlayerInfoProto roomPlayerInfo
            {
                get { return _roomPlayerInfo; }
                set { _roomPlayerInfo = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// A player of the room: name, skin and the runes in his slots.
        /// </summary>
        [Serializable, ProtoContract(Name = @"RoomPlayerInfoProto")]
        public class RoomPlayerInfoProto : IExtensible
        {
            private int _userId;
            [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
            public int userId
            {
                get { return _userId; }
                set { _userId = value; }
            }
            /// <summary>
            /// Required string with no initial value, so a new entry holds null until it is set.
            /// </summary>
            private string _name;
            [ProtoMember(2, IsRequired = true, Name = @"name", DataFormat = DataFormat.Default)]
            public string name
            {
                get { return _name; }
                set { _name = value; }
            }
            /// <summary>
            /// A skin id as a plain int, in the same id space as ChangeUserSkinProtoRequest.skinId.
            /// </summary>
            private int _skin;
            [ProtoMember(3, IsRequired = true, Name = @"skin", DataFormat = DataFormat.TwosComplement)]
            public int skin
            {
                get { return _skin; }
                set { _skin = value; }
            }
            /// <summary>
            /// Rune ids in list order, written one varint each under field 4 because the field is
            /// not packed. An empty list writes nothing.
            /// </summary>
            private readonly List<int> _rune = new List<int>();
            [ProtoMember(4, Name = @"rune", DataFormat = DataFormat.TwosComplement)]
            public List<int> rune
            {
                get { return _rune; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        /// <summary>
        /// ROOM_NOT_FOUND is the one failure listed. On it, the lists stay empty and gasStartPos
        /// stays null unless the sender filled them.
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
        /// Holds fields of the outer message unknown to this contract. The nested classes keep
        /// their own store.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
