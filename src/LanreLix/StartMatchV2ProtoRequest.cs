using System;
using System.Collections.Generic;
using ProtoBuf;

namespace LanreLix
{
	/// <summary>
	/// Wire contract for the match request: userId is field 1, required, encoded as a plain varint
	/// (TwosComplement, not zigzag). member is the team starting the match with the user, and
	/// battleType the kind of battle asked for.
	/// </summary>
	[Serializable, ProtoContract(Name="StartMatchV2ProtoRequest")]
	public class StartMatchV2ProtoRequest : IExtensible
	{
		private int _userId;
		[ProtoMember(1, IsRequired=true, Name="userId", DataFormat=DataFormat.TwosComplement)]
		public int userId
		{
			get { return _userId;}
			set { _userId = value; }
		}
		
		private readonly List<int> _member = new List<int>();
		[ProtoMember(2, Name="member", DataFormat=DataFormat.TwosComplement)]
		public List<int> member
		{
			get { return _member; }
		}
		
		private BattleTypeProto _battleType;
		[ProtoMember(3, IsRequired=true, Name="battleType", DataFormat=DataFormat.TwosComplement)]
		public BattleTypeProto battleType
		{
			get { return _battleType;}
			set { _battleType = value; }
		}
		
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
