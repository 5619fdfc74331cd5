/*
 * Length prefix written before a message: none, varint, or four bytes in either byte order.
 */
namespace ProtoBuf
{
    public enum PrefixStyle
    {
        None,
        Base128,
        Fixed32,
        Fixed32BigEndian
    }
}
