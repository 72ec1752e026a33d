/*
 * Asks for the public info of several players at once, by id, on behalf of userId.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"FetchPlayerInfoListProtoRequest")]
    public class FetchPlayerInfoListProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// Repeated ints, each written as its own varint because the field is not packed. An empty
        /// list sends only userId.
        /// </summary>
        private readonly List<int> _playerId = new List<int>();
        [ProtoMember(2, Name = @"playerId", DataFormat = DataFormat.TwosComplement)]
        public List<int> playerId
        {
            get { return _playerId; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
