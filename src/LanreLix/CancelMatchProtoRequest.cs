/*
 * Asks to take userId out of the match queue for one battle type. Both fields are required, so
 * both are always written.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"CancelMatchProtoRequest")]
    public class CancelMatchProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private BattleTypeProto _battleType;
        /// <summary>
        /// The enum goes on the wire as its number: RANKING as 1, TOURNAMENT as 2. A new request
        /// holds 0 until this is set.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"battleType", DataFormat = DataFormat.TwosComplement)]
        public BattleTypeProto battleType
        {
            get { return _battleType; }
            set { _battleType = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
