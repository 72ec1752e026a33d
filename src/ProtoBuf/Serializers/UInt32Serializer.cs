/*
 * Serializes uint values by handing them straight to ProtoReader.ReadUInt32 and
 * ProtoWriter.WriteUInt32. Since RequiresOldValue is false, Read discards the incoming value and
 * returns a fresh boxed uint.
 */
using System;

namespace ProtoBuf.Serializers
{
    internal sealed class UInt32Serializer : IProtoSerializer
    {
        private static readonly Type expectedType = typeof(uint);

        public UInt32Serializer(ProtoBuf.Meta.TypeModel model)
        {
        }
        public Type ExpectedType
        {
            get { return expectedType; }
        }

        bool IProtoSerializer.RequiresOldValue { get { return false; } }
        bool IProtoSerializer.ReturnsValue { get { return true; } }

        public object Read(object value, ProtoReader source)
        {
            return source.ReadUInt32();
        }
        public void Write(object value, ProtoWriter dest)
        {
            // Unboxing needs exactly a boxed uint; an int or ushort in value throws
            // InvalidCastException here.
            ProtoWriter.WriteUInt32((uint)value, dest);
        }
    }
}
