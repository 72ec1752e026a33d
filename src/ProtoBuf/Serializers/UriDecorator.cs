/*
 * Stores a Uri as its absolute string by wrapping an inner string serializer, Tail. Write gives
 * Tail the AbsoluteUri, and Read turns the string back into a Uri.
 */
using System;

namespace ProtoBuf.Serializers
{
    internal sealed class UriDecorator : ProtoDecoratorBase
    {
        private static readonly Type expectedType = typeof(Uri);

        public UriDecorator(ProtoBuf.Meta.TypeModel model, IProtoSerializer tail) : base(tail) { }
        public override Type ExpectedType { get { return expectedType; } }
        public override bool RequiresOldValue { get { return false; } }
        public override bool ReturnsValue { get { return true; } }
        public override void Write(object value, ProtoWriter dest)
        {
            Tail.Write(((Uri)value).AbsoluteUri, dest);
        }
        public override object Read(object value, ProtoReader source)
        {
            string s = (string)Tail.Read(null, source);
            // An empty string reads back as null, because new Uri("") would throw.
            return s.Length == 0 ? null : new Uri(s);
        }
    }
}
