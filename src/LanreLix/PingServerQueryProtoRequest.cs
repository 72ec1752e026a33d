/*
 * Request that carries a single long start value as a required varint in field 1.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"PingServerQueryProtoRequest")]
    public class PingServerQueryProtoRequest : IExtensible
    {
        private long _queryStartTime;
        /// <summary>
        /// The long uses TwosComplement, so a large positive value takes up to nine bytes and a
        /// negative one ten.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"queryStartTime", DataFormat = DataFormat.TwosComplement)]
        public long queryStartTime
        {
            get { return _queryStartTime; }
            set { _queryStartTime = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
