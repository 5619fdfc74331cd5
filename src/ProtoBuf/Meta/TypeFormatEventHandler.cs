/*
 * Handler signature for type-name formatting, taking the sender and TypeFormatEventArgs.
 */
namespace ProtoBuf.Meta
{
    public delegate void TypeFormatEventHandler(object sender, TypeFormatEventArgs args);
}
