/*
 * Reads and writes ushort values on the protobuf stream through ProtoReader.ReadUInt16 and
 * ProtoWriter.WriteUInt16. The constructor keeps nothing from the model, and Read ignores the old
 * value.
 */
using System;

namespace ProtoBuf.Serializers
{
    internal class UInt16Serializer : IProtoSerializer
    {
        private static readonly Type expectedType = typeof(ushort);

        public UInt16Serializer(ProtoBuf.Meta.TypeModel model)
        {
        }
        public virtual Type ExpectedType
        {
            get { return expectedType; }
        }

        bool IProtoSerializer.RequiresOldValue { get { return false; } }
        bool IProtoSerializer.ReturnsValue { get { return true; } }

        public virtual object Read(object value, ProtoReader source)
        {
            return source.ReadUInt16();
        }
        public virtual void Write(object value, ProtoWriter dest)
        {
            // The cast unboxes, so value must be a boxed ushort; any other boxed type throws
            // InvalidCastException.
            ProtoWriter.WriteUInt16((ushort)value, dest);
        }
    }
}
