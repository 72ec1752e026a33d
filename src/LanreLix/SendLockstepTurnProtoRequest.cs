/*
 * Sends one user's commands for one turn. Three required varints place the turn by user, room and
 * turn index, and field 4 repeats raw byte arrays. The bytes go on the wire as they are: each
 * command is length-prefixed and never parsed by this contract.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// The user's commands for one turn. Each command is an opaque LockStepCmd blob.
    /// </summary>
    [Serializable, ProtoContract(Name = @"SendLockstepTurnProtoRequest")]
    public class SendLockstepTurnProtoRequest : IExtensible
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
        /// <summary>
        /// Required, so turn 0 is written like any other turn rather than left out.
        /// </summary>
        private int _turnIdx;
        [ProtoMember(3, IsRequired = true, Name = @"turnIdx", DataFormat = DataFormat.TwosComplement)]
        public int turnIdx
        {
            get { return _turnIdx; }
            set { _turnIdx = value; }
        }
        /// <summary>
        /// Each byte[] becomes one length-delimited field-4 entry, written in list order, and a
        /// reader appends them in the same order. A turn with no commands sends no field 4 and
        /// reads back as an empty list.
        /// </summary>
        private readonly List<byte[]> _command = new List<byte[]>();
        [ProtoMember(4, Name = @"command", DataFormat = DataFormat.Default)]
        public List<byte[]> command
        {
            get { return _command; }
        }
        /// <summary>
        /// Unknown fields read from the wire are kept here.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
