/*
 * Response to a ping query. It carries a user id and a room id together with a long
 * queryStartTime. All three are required varints.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"PingServerQueryProtoResponse")]
    public class PingServerQueryProtoResponse : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private int _roomId;
        [ProtoMember(2, IsRequired = true, Name = @"roomId", DataFormat = DataFormat.TwosComplement)]
        public int roomId
        {
            get { return _roomId; }
            set { _roomId = value; }
        }
        private long _queryStartTime;
        /// <summary>
        /// Field 3 here has the same name and long type as field 1 of PingServerQueryProtoRequest.
        /// The field numbers differ between the two contracts.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name = @"queryStartTime", DataFormat = DataFormat.TwosComplement)]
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
