/*
 * Carries the requester's userId and the id of the member to remove, as required varint tags 1 and
 * 2.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// The leader removes member from his team.
    /// </summary>
    [Serializable, ProtoContract(Name = @"KickTeamMemberProtoRequest")]
    public class KickTeamMemberProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// Here member is a single id, unlike the member lists in the team info and invite
        /// messages.
        /// </summary>
        private int _member;
        [ProtoMember(2, IsRequired = true, Name = @"member", DataFormat = DataFormat.TwosComplement)]
        public int member
        {
            get { return _member; }
            set { _member = value; }
        }
        /// <summary>
        /// Keeps undeclared tags so a re-serialize writes them back.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
