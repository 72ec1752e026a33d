/*
 * Reply with the sign-in state: whether the user signed today, how many days are signed, and the
 * per-day award list as nested SignAwardProto messages. signedToday and signedDays are omitted
 * when false or 0. The award list is filled in place on decode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace LanreLix
{
    /// <summary>
    /// Daily sign-in state. signAward[signedDays] is today's award.
    /// </summary>
    [Serializable, ProtoContract(Name = @"FetchUserSignListProtoResponse")]
    public class FetchUserSignListProtoResponse : IExtensible
    {
        /// <summary>
        /// Required tag 1. It is 0 at first, which matches no member.
        /// </summary>
        private FetchUserSignListProtoResponse.ResponseCode _code;
        [ProtoMember(1, IsRequired = true, Name = @"code", DataFormat = DataFormat.TwosComplement)]
        public FetchUserSignListProtoResponse.ResponseCode code
        {
            get { return _code; }
            set { _code = value; }
        }
        private bool _signedToday;
        /// <summary>
        /// false is not written, so a reply without tag 2 decodes as not signed today.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name = @"signedToday", DataFormat = DataFormat.Default)]
        [DefaultValue(default(bool))]
        public bool signedToday
        {
            get { return _signedToday; }
            set { _signedToday = value; }
        }
        /// <summary>
        /// Used as an index into signAward. With signedDays 3, today's award is signAward[3], so
        /// the list needs at least 4 entries or that lookup is out of range.
        /// </summary>
        private int _signedDays;
        [ProtoMember(3, IsRequired = false, Name = @"signedDays", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(default(int))]
        public int signedDays
        {
            get { return _signedDays; }
            set { _signedDays = value; }
        }
        /// <summary>
        /// Entries keep their wire order, and that order is what makes a day index valid. Each
        /// entry is a nested message under tag 4.
        /// </summary>
        private readonly List<FetchUserSignListProtoResponse.SignAwardProto> _signAward = new List<FetchUserSignListProtoResponse.SignAwardProto>();
        [ProtoMember(4, Name = @"signAward", DataFormat = DataFormat.Default)]
        public List<FetchUserSignListProtoResponse.SignAwardProto> signAward
        {
            get { return _signAward; }
        }

        /// <summary>
        /// One day's award. propType holds the prop id.
        /// </summary>
        [Serializable, ProtoContract(Name = @"SignAwardProto")]
        public class SignAwardProto : IExtensible
        {
            /// <summary>
            /// Both members are required, so propType and propCount are always written, even when
            /// 0.
            /// </summary>
            private int _propType;
            [ProtoMember(1, IsRequired = true, Name = @"propType", DataFormat = DataFormat.TwosComplement)]
            public int propType
            {
                get { return _propType; }
                set { _propType = value; }
            }
            private int _propCount;
            [ProtoMember(2, IsRequired = true, Name = @"propCount", DataFormat = DataFormat.TwosComplement)]
            public int propCount
            {
                get { return _propCount; }
                set { _propCount = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        [ProtoContract(Name = @"ResponseCode")]
        public enum ResponseCode
        {
            [ProtoEnum(Name = @"NONE", Value = 1)]
            NONE = 1,
            [ProtoEnum(Name = @"SUCCESS", Value = 2)]
            SUCCESS = 2,
        }
        /// <summary>
        /// Unknown tags are kept here and written back on the next serialize.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
