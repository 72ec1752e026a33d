/*
 * Serializes ulong values by delegating to ProtoReader.ReadUInt64 and ProtoWriter.WriteUInt64. The
 * model passed to the constructor is not kept, and the old value is never consulted.
 */
using System;

namespace ProtoBuf.Serializers
{
    internal sealed class UInt64Serializer : IProtoSerializer
    {
        private static readonly Type expectedType = typeof(ulong);

        public UInt64Serializer(ProtoBuf.Meta.TypeModel model)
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
            return source.ReadUInt64();
        }
        public void Write(object value, ProtoWriter dest)
        {
            // Only a boxed ulong unboxes here; a boxed long or uint fails the cast with
            // InvalidCastException.
            ProtoWriter.WriteUInt64((ulong)value, dest);
        }
    }
}
