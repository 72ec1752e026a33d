/*
 * Server-to-client message whose only content is the inviter's id, as required varint tag 1. It
 * carries no team id, so the invitation is tied to the inviter alone.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Tells a player that inviter invites him into his team.
    /// </summary>
    [Serializable, ProtoContract(Name = @"InviteIntoTeamProtoServerPush")]
    public class InviteIntoTeamProtoServerPush : IExtensible
    {
        private int _inviter;
        [ProtoMember(1, IsRequired = true, Name = @"inviter", DataFormat = DataFormat.TwosComplement)]
        public int inviter
        {
            get { return _inviter; }
            set { _inviter = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
