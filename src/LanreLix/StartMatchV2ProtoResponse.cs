/*
 * Protocol-buffer message for the reply to a match-start request, carrying one required result
 * code; protobuf-net maps it to and from the wire.
 */
using System;
using ProtoBuf;

namespace LanreLix
{
	[Serializable, ProtoContract(Name="StartMatchV2ProtoResponse")]
	public class StartMatchV2ProtoResponse : IExtensible
	{		
		[ProtoContract(Name="ResponseCode")]
		public enum ResponseCode
		{
			[ProtoEnum(Name="NONE", Value=1)] 
			NONE = 1,
			[ProtoEnum(Name="SUCCESS", Value=2)] 
			SUCCESS = 2,
			[ProtoEnum(Name="ALREADY_IN_MATCH_QUEUE", Value=3)] 
			ALREADY_IN_MATCH_QUEUE = 3,
			[ProtoEnum(Name="NOT_TEAM_LEADER", Value=4)] 
			NOT_TEAM_LEADER = 4
		}
		
		private ResponseCode _code;
		/// <summary>
		/// Field 1 is marked required, so protobuf-net rejects a reply that lacks it.
		/// </summary>
		[ProtoMember(1, IsRequired=true, Name="code", DataFormat=DataFormat.TwosComplement)]
		public ResponseCode code
		{
			get { return _code;}
			set { _code = value; }
		}
		
		/// <summary>
		/// Holds fields protobuf-net does not recognise, so they survive a read and a rewrite.
		/// </summary>
		IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
