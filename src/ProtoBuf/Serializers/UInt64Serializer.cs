/*
 * Handles ulong values for protobuf: Read returns a new value from the ProtoReader, ignoring the
 * old one, and Write unboxes to ulong for ProtoWriter.
 */
using System;

namespace ProtoBuf.Serializers
{
    sealed class UInt64Serializer : IProtoSerializer
    {
        public UInt64Serializer(global::ProtoBuf.Meta.TypeModel model)
        {
        }
        private static readonly System.Type expectedType = typeof(ulong);
        bool IProtoSerializer.RequiresOldValue { get { return false; } }
        bool IProtoSerializer.ReturnsValue { get { return true; } }
        public System.Type ExpectedType { get { return expectedType; } }
        public object Read(object value, global::ProtoBuf.ProtoReader source)
        {
            return source.ReadUInt64();
        }
        public void Write(object value, global::ProtoBuf.ProtoWriter dest)
        {
            // Only an exactly boxed ulong unboxes; a boxed long throws InvalidCastException.
            global::ProtoBuf.ProtoWriter.WriteUInt64((ulong)value, dest);
        }
    }
}
