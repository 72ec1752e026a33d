/*
 * Request that sends two user-level ids, the requesting user and an inviter, as required int
 * varints.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"QuitTeamProtoRequest")]
    public class QuitTeamProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private int _inviter;
        /// <summary>
        /// inviter is a plain int, so the class does not check that it refers to an existing user
        /// or team.
        /// </summary>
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
