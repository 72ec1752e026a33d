/*
 * Reply to the player lookup: a required status code, plus an optional PlayerInfoProto message.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"FetchPlayerInfoProtoResponse")]
    public class FetchPlayerInfoProtoResponse : IExtensible
    {
        /// <summary>
        /// Starts at 0, which is none of the ResponseCode members, so set it before the message is
        /// sent. Tag 1 is required and always written.
        /// </summary>
        private FetchPlayerInfoProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public FetchPlayerInfoProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        private PlayerInfoProto _playerInfo = null;
        /// <summary>
        /// Null by default. protobuf-net skips the tag while it is null, so a reply without it
        /// decodes with playerInfo still null.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"playerInfo", DataFormat = DataFormat.Default)]
        [DefaultValue(null)]
        public PlayerInfoProto playerInfo
        {
            get { return _playerInfo; }
            set { _playerInfo = value; }
        }

        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"PLAYER_NOT_FOUND", Value = 3)]
            PLAYER_NOT_FOUND = 3,
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
