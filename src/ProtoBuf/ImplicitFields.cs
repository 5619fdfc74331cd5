/*
 * Picks which members get serialized without explicit attributes: none, all public members, or all
 * fields.
 */
namespace ProtoBuf
{
    public enum ImplicitFields
    {
        None,
        AllPublic,
        AllFields
    }
}
