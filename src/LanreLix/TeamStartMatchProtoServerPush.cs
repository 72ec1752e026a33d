/*
 * Push whose only field, the required battleType, is sent as a varint of the enum number.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Tells the team members that their leader started matching.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TeamStartMatchProtoServerPush")]
    public class TeamStartMatchProtoServerPush : IExtensible
    {
        /// <summary>
        /// Written even at its lowest value, because IsRequired is set.
        /// </summary>
        private BattleTypeProto _battleType;
        [ProtoMember(1, IsRequired = true, Name = @"battleType", DataFormat = DataFormat.TwosComplement)]
        public BattleTypeProto battleType
        {
            get { return _battleType; }
            set { _battleType = value; }
        }
        /// <summary>
        /// Unknown fields are held here.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
