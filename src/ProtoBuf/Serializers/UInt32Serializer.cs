/*
 * Handles uint values for protobuf: Read takes a new value from the ProtoReader without looking at
 * the old one, and Write unboxes the value to uint for ProtoWriter.
 */
using System;

namespace ProtoBuf.Serializers
{
    sealed class UInt32Serializer : IProtoSerializer
    {
        public UInt32Serializer(global::ProtoBuf.Meta.TypeModel model)
        {
        }
        private static readonly System.Type expectedType = typeof(uint);
        bool IProtoSerializer.RequiresOldValue { get { return false; } }
        bool IProtoSerializer.ReturnsValue { get { return true; } }
        public System.Type ExpectedType { get { return expectedType; } }
        public object Read(object value, global::ProtoBuf.ProtoReader source)
        {
            return source.ReadUInt32();
        }
        public void Write(object value, global::ProtoBuf.ProtoWriter dest)
        {
            // A boxed int or ushort is not accepted here and throws InvalidCastException.
            global::ProtoBuf.ProtoWriter.WriteUInt32((uint)value, dest);
        }
    }
}
