using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Tells the team members that matching was cancelled. The client reads no field; battleType
    /// keeps the body from being empty.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TeamCancelMatchProtoServerPush")]
    public class TeamCancelMatchProtoServerPush : IExtensible
    {
        private BattleTypeProto _battleType;
        [ProtoMember(1, IsRequired = true, Name = @"battleType", DataFormat = DataFormat.TwosComplement)]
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
