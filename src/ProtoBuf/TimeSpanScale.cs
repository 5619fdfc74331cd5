/*
 * Unit in which a serialized TimeSpan is scaled, plus a MinMax marker.
 */
namespace ProtoBuf
{
    internal enum TimeSpanScale
    {
        Days,
        Hours,
        Minutes,
        Seconds,
        Milliseconds,
        Ticks,
        MinMax = 15
    }
}
