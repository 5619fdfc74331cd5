/*
 * Reads and writes one type. Read gets the existing value when RequiresOldValue is set, and
 * ReturnsValue says whether Read's result replaces it.
 */
using System;

namespace ProtoBuf.Serializers
{
    internal interface IProtoSerializer
    {
        Type ExpectedType { get; }

        void Write(object value, ProtoWriter dest);

        object Read(object value, ProtoReader source);

        bool RequiresOldValue { get; }

        bool ReturnsValue { get; }
    }
}
