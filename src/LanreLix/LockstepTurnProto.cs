/*
 * Defines the protobuf-net wire shape of a turn. turnIdx is field 1, always written as a plain
 * varint, and lockstepCommands is repeated field 2, with one nested command message per entry.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// One lock-step turn: every player's commands for turnIdx, in order. A turn may have no commands.
    /// </summary>
    [Serializable, ProtoContract(Name = @"LockstepTurnProto")]
    public class LockstepTurnProto : IExtensible
    {
        private int _turnIdx;
        [ProtoMember(1, IsRequired = true, Name = @"turnIdx", DataFormat = DataFormat.TwosComplement)]
        public int turnIdx
        {
            get { return _turnIdx; }
            set { _turnIdx = value; }
        }
        /// <summary>
        /// The list is readonly and has only a getter, so a reader appends into it. An empty list
        /// writes nothing and reads back empty, never null.
        /// </summary>
        private readonly List<GeneralLockstepCommandProto> _lockstepCommands = new List<GeneralLockstepCommandProto>();
        [ProtoMember(2, Name = @"lockstepCommands", DataFormat = DataFormat.Default)]
        public List<GeneralLockstepCommandProto> lockstepCommands
        {
            get { return _lockstepCommands; }
        }
        /// <summary>
        /// Keeps fields the contract does not know, so they survive a read and a rewrite.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
