/*
 * Push that carries only the required roomId of the battle being started, sent as a plain varint.
 * A client can compare it with the room it joined before reacting.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Starts the battle once every player of the room is ready.
    /// </summary>
    [Serializable, ProtoContract(Name = @"StartGameProtoServerPush")]
    public class StartGameProtoServerPush : IExtensible
    {
        private int _roomId;
        [ProtoMember(1, IsRequired = true, Name = @"roomId", DataFormat = DataFormat.TwosComplement)]
        public int roomId
        {
            get { return _roomId; }
            set { _roomId = value; }
        }
        /// <summary>
        /// Holds unknown wire fields.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
