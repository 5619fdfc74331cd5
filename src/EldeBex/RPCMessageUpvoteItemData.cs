/*
 * Wraps one bool flag for protobuf-net as field 1; it is the item type of RPCMessageUpvoteList.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageUpvoteItemData")]
  public class RPCMessageUpvoteItemData : global::ProtoBuf.IExtensible
  {
    public RPCMessageUpvoteItemData() {}
    
    private bool _isnew = false;
    /// <summary>
    /// Only true is written; false matches DefaultValue, so an item holding false encodes to no
    /// bytes and still counts as one list entry.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"isnew", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(false)]
    public bool isnew
    {
      get { return _isnew; }
      set { _isnew = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
