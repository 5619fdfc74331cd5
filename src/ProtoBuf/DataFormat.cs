/*
 * Selects how a value is encoded: zigzag, two's complement, fixed size or group.
 */
namespace ProtoBuf
{
    public enum DataFormat
    {
        Default,
        ZigZag,
        TwosComplement,
        FixedSize,
        Group
    }
}
