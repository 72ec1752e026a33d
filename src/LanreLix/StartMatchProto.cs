using System;
using ProtoBuf;

namespace LanreLix
{
	/// <summary>
	/// Wire contract for the match request: userId is field 1, required, encoded as a plain varint
	/// (TwosComplement, not zigzag).
	/// </summary>
	[Serializable, ProtoContract(Name="StartMatchProtoRequest")]
	public class StartMatchProtoRequest : IExtensible
	{
		private int _userId;
		[ProtoMember(1, IsRequired=true, Name="userId", DataFormat=DataFormat.TwosComplement)]
		public int userId
		{
			get { return _userId;}
			set { _userId = value; }
		}
		
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name="StartMatchProtoResponse")]
	public class StartMatchProtoResponse : IExtensible
	{		
		/// <summary>
		/// Enum values start at 1 and are written to the wire as-is, so renumbering breaks
		/// compatibility with the server.
		/// </summary>
		[ProtoContract(Name="ResponseCode")]
		public enum ResponseCode
		{
			[ProtoEnum(Name="NONE", Value=1)] 
			NONE = 1,
			[ProtoEnum(Name="SUCCESS", Value=2)] 
			SUCCESS = 2,
			[ProtoEnum(Name="ALREADY_IN_MATCH_QUEUE", Value=3)] 
			ALREADY_IN_MATCH_QUEUE = 3
		}
		
		private ResponseCode _code;
		[ProtoMember(1, IsRequired=true, Name="code", DataFormat=DataFormat.TwosComplement)]
		public ResponseCode code
		{
			get { return _code;}
			set { _code = value; }
		}
		
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}	
}
