/*
 * Reply to a fetch of missed lockstep turns. It carries a result code and the turns as a repeated
 * field.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// The turns asked for.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FetchLockstepTurnsProtoResponse")]
    public class FetchLockstepTurnsProtoResponse : IExtensible
    {
        private FetchLockstepTurnsProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public FetchLockstepTurnsProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        /// <summary>
        /// Read-only list that protobuf-net fills by adding to the existing instance. An empty list
        /// writes nothing, so a reply with no turns has only the code on the wire.
        /// </summary>
        private readonly List<LockstepTurnProto> _lockstepTurns = new List<LockstepTurnProto>();
        [ProtoMember(2, Name = @"lockstepTurns", DataFormat = DataFormat.Default)]
        public List<LockstepTurnProto> lockstepTurns
        {
            get { return _lockstepTurns; }
        }

        /// <summary>
        /// ROOM_NOT_FOUND is the one failure listed. A reply whose code was never set holds 0.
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
        /// Keeps unknown fields so a re-written reply does not lose them.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
