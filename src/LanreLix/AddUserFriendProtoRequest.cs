using System;
using System.ComponentModel;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Adds a friend by id, or searches one by nickname (and adds him). Only one of friendId and
    /// friendNickname is set, so both are optional.
    /// </summary>
    [Serializable, ProtoContract(Name = @"AddUserFriendProtoRequest")]
    public class AddUserFriendProtoRequest : IExtensible
    {
        private int _userId;
        [ProtoMember(1, IsRequired = true, Name = @"userId", DataFormat = DataFormat.TwosComplement)]
        public int userId
        {
            get { return _userId; }
            set { _userId = value; }
        }
        private int _friendId;
        [ProtoMember(2, IsRequired = false, Name = @"friendId", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int friendId
        {
            get { return _friendId; }
            set { _friendId = value; }
        }
        private string _friendNickname = "";
        [ProtoMember(3, IsRequired = false, Name = @"friendNickname", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string friendNickname
        {
            get { return _friendNickname; }
            set { _friendNickname = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
