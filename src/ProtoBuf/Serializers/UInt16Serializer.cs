/*
 * Handles ushort values for protobuf: Read returns a fresh value from the ProtoReader and ignores
 * any existing value, while Write unboxes the value and hands it to ProtoWriter.
 */
using System;

namespace ProtoBuf.Serializers
{
    internal class UInt16Serializer : IProtoSerializer
    {
        public UInt16Serializer(global::ProtoBuf.Meta.TypeModel model)
        {
        }
        private static readonly System.Type expectedType = typeof(ushort);
        bool IProtoSerializer.RequiresOldValue { get { return false; } }
        bool IProtoSerializer.ReturnsValue { get { return true; } }
        public virtual System.Type ExpectedType { get { return expectedType; } }
        public virtual object Read(object value, global::ProtoBuf.ProtoReader source)
        {
            return source.ReadUInt16();
        }
        public virtual void Write(object value, global::ProtoBuf.ProtoWriter dest)
        {
            // Unboxing needs an exact boxed ushort; a boxed int throws InvalidCastException.
            global::ProtoBuf.ProtoWriter.WriteUInt16((ushort)value, dest);
        }
    }
}
