/*
 * Wraps a repeated string field for protobuf-net, with fields it does not know kept in the
 * extension object.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageStringList")]
  public class RPCMessageStringList : global::ProtoBuf.IExtensible
  {
    public RPCMessageStringList() {}
    
    /// <summary>
    /// The list is created once and has no setter, so callers and protobuf-net both add to it; each
    /// item goes out as its own field-1 entry, and an empty list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _paraStrList = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(1, Name=@"paraStrList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> paraStrList
    {
      get { return _paraStrList; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
