/*
 * Reply to leaving a team. It carries one required enum field with the values NONE, SUCCESS or
 * NOT_IN_TEAM, sent as its numeric value.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"QuitTeamProtoResponse")]
    public class QuitTeamProtoResponse : IExtensible
    {
        /// <summary>
        /// This is required, so the code is written even when it holds the lowest value. The proto
        /// names match the C# names one to one.
        /// </summary>
        private QuitTeamProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public QuitTeamProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }

        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
            [ProtoEnum(Name = @"NOT_IN_TEAM", Value = 3)]
            NOT_IN_TEAM = 3,
        }
        /// <summary>
        /// Unknown fields from the wire are kept here.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
