/*
 * Carries the inviting user and the invitee as required tags 1 and 2, plus the current member
 * list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Invites a player into the user's team; member is the team as the client knows it.
    /// </summary>
    [Serializable, ProtoContract(Name = @"InvitePlayerIntoTeamProtoRequest")]
    public class InvitePlayerIntoTeamProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// A user id like userId. Nothing here stops it from equalling userId or a listed member.
        /// </summary>
        private int _invitee;
        [ProtoMember(2, IsRequired = true, Name = @"invitee", DataFormat = DataFormat.TwosComplement)]
        public int invitee
        {
            get { return _invitee; }
            set { _invitee = value; }
        }
        /// <summary>
        /// Get-only list filled in place on decode and sent unpacked under tag 3. An empty team
        /// sends no tag 3 at all and decodes to an empty list.
        /// </summary>
        private readonly List<int> _member = new List<int>();
        [ProtoMember(3, Name = @"member", DataFormat = DataFormat.TwosComplement)]
        public List<int> member
        {
            get { return _member; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
