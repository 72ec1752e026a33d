/*
 * Carries the two ids the server needs to look up one player; protobuf-net writes userId under tag
 * 1 and playerId under tag 2.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"FetchPlayerInfoProtoRequest")]
    public class FetchPlayerInfoProtoRequest : IExtensible
    {
        private int _userId;
        /// <summary>
        /// IsRequired makes protobuf-net write this tag even when the value is 0. As a
        /// TwosComplement varint, a negative id takes ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private int _playerId;
        [ProtoMember(2, IsRequired = true, Name = @"playerId", DataFormat = DataFormat.TwosComplement)]
        public int playerId
        {
            get { return _playerId; }
            set { _playerId = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
