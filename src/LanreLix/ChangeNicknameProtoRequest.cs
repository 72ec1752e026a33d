/*
 * Asks to give userId a new nickname. The string goes on the wire as a length-prefixed UTF-8
 * field.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
    [Serializable, ProtoContract(Name = @"ChangeNicknameProtoRequest")]
    public class ChangeNicknameProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        /// <summary>
        /// Starts as null, unlike AddUserFriendProtoRequest's optional nickname, which starts as
        /// "". Since the field is required, fill it before sending.
        /// </summary>
        private string _nickname;
        [ProtoMember(2, IsRequired = true, Name = @"nickname", DataFormat = DataFormat.Default)]
        public string nickname
        {
            get { return _nickname; }
            set { _nickname = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
