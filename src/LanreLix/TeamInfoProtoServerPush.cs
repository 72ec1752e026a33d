/*
 * Push carrying a team's leader as a required varint and its members as repeated field 2. The
 * member list is exposed only through a getter, so readers append into it.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// The team after a change, sent to its members.
    /// </summary>
    [Serializable, ProtoContract(Name = @"TeamInfoProtoServerPush")]
    public class TeamInfoProtoServerPush : IExtensible
    {
        /// <summary>
        /// leader is always written, even when it is zero.
        /// </summary>
        private int _leader;
        [ProtoMember(1, IsRequired = true, Name = @"leader", DataFormat = DataFormat.TwosComplement)]
        public int leader
        {
            get { return _leader; }
            set { _leader = value; }
        }
        /// <summary>
        /// The list is not packed, so each id gets its own field-2 tag on the wire. An empty team
        /// reads back as an empty list, not null.
        /// </summary>
        private readonly List<int> _member = new List<int>();
        [ProtoMember(2, Name = @"member", DataFormat = DataFormat.TwosComplement)]
        public List<int> member
        {
            get { return _member; }
        }
        /// <summary>
        /// Keeps unknown wire fields.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
