/*
 * Message sent to accept a team invitation, naming the accepting user and the inviter by id;
 * protobuf-net writes them as fields 1 and 2.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Joins the team of inviter.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AcceptInvitationProtoRequest")]
    public class AcceptInvitationProtoRequest : IExtensible
    {
        private int _userId;
        /// <summary>
        /// IsRequired makes protobuf-net write this id even when it is 0. TwosComplement writes a
        /// plain varint, so a negative id would take ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private int _inviter;
        [ProtoMember(2, IsRequired = true, Name = @"inviter", DataFormat = DataFormat.TwosComplement)]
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
