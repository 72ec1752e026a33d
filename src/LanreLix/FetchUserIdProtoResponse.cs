/*
 * Reply to the user-id lookup: a required status code and the resolved userId, which is optional
 * on the wire.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"FetchUserIdProtoResponse")]
    public class FetchUserIdProtoResponse : IExtensible
    {
        /// <summary>
        /// Required tag 1. Its initial 0 is not a ResponseCode member, so it needs assigning.
        /// </summary>
        private FetchUserIdProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public FetchUserIdProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        private int _userId;
        /// <summary>
        /// Left off the wire when 0 because of DefaultValue(0). A reply without tag 2 decodes as
        /// userId 0, so a 0 on the receiving side can be an unset id or a sent 0.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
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
