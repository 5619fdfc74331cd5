/*
 * Holds a repeated list of RPCMessageUpvoteItemData for protobuf-net; fields it does not know stay
 * in the extension object.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageUpvoteList")]
  public class RPCMessageUpvoteList : global::ProtoBuf.IExtensible
  {
    public RPCMessageUpvoteList() {}
    
    /// <summary>
    /// Created once with no setter, so readers add into it; each item is written as its own
    /// length-prefixed field-1 entry, keeping list order.
    /// </summary>
    private readonly global::System.Collections.Generic.List<RPCMessageUpvoteItemData> _lists = new global::System.Collections.Generic.List<RPCMessageUpvoteItemData>();
    [global::ProtoBuf.ProtoMember(1, Name=@"lists", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<RPCMessageUpvoteItemData> lists
    {
      get { return _lists; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
