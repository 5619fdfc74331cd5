/*
 * Stores Uri values as their absolute URI text by wrapping an inner string serializer: Write hands
 * AbsoluteUri to it, and Read turns the string it returns back into a Uri.
 */
using System;

namespace ProtoBuf.Serializers
{
    sealed class UriDecorator : ProtoDecoratorBase
    {
        public UriDecorator(global::ProtoBuf.Meta.TypeModel model, IProtoSerializer tail) : base(tail) { }
        private static readonly System.Type expectedType = typeof(System.Uri);
        public override System.Type ExpectedType { get { return expectedType; } }
        public override bool RequiresOldValue { get { return false; } }
        public override bool ReturnsValue { get { return true; } }
        public override void Write(object value, ProtoWriter dest)
        {
            // AbsoluteUri throws InvalidOperationException on a relative Uri, so only absolute
            // Uris can be written.
            Tail.Write(((System.Uri)value).AbsoluteUri, dest);
        }
        public override object Read(object value, ProtoReader source)
        {
            string s = (string)Tail.Read(null, source);
            // An empty string reads back as null instead of a Uri.
            return s.Length != 0 ? new System.Uri(s) : null;
        }
    }
}
