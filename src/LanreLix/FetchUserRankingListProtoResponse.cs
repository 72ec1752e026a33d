/*
 * Reply holding a required status code and the ordered ranking list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// User ids, best first.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FetchUserRankingListProtoResponse")]
    public class FetchUserRankingListProtoResponse : IExtensible
    {
        /// <summary>
        /// Required tag 1. It starts at 0, outside the declared members.
        /// </summary>
        private FetchUserRankingListProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public FetchUserRankingListProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// The order is the ranking: index 0 is first place, so do not sort or de-duplicate the
        /// list on the way. protobuf-net appends elements as it reads them, each under its own tag
        /// 2, so decoding keeps the order.
        /// </summary>
        private readonly List<int> _playerRanking = new List<int>();
        [ProtoMember(2, Name = @"playerRanking", DataFormat = DataFormat.TwosComplement)]
        public List<int> playerRanking
        {
            get { return _playerRanking; }
        }

        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
