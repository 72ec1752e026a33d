/*
 * Reply to a player-info fetch, with a code and the players as a repeated field.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// The players found, in the order asked; unknown ids are left out.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FetchPlayerInfoListProtoResponse")]
    public class FetchPlayerInfoListProtoResponse : IExtensible
    {
        private FetchPlayerInfoListProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public FetchPlayerInfoListProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// Filled by adding to the list the new response already holds. It can be shorter than the
        /// ids asked for. For example, three ids with one unknown give two entries, so match
        /// entries by id, not by position in the request.
        /// </summary>
        private readonly List<PlayerInfoProto> _playerInfo = new List<PlayerInfoProto>();
        [ProtoMember(2, Name = @"playerInfo", DataFormat = DataFormat.Default)]
        public List<PlayerInfoProto> playerInfo
        {
            get { return _playerInfo; }
        }

        /// <summary>
        /// NONE and SUCCESS are the only members. An unknown id does not produce a failure code; it
        /// is simply missing from the list.
        /// </summary>
        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
        }
        /// <summary>
        /// Holds fields not in this contract so they survive a read and a later write.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
