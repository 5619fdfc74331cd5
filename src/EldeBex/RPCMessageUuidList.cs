/*
 * Holds two repeated fields for protobuf-net, SWUserData records as field 1 and int uuids as field
 * 2; nothing in this type ties the lengths of the two lists together.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageUuidList")]
  public class RPCMessageUuidList : global::ProtoBuf.IExtensible
  {
    public RPCMessageUuidList() {}
    
    /// <summary>
    /// Readonly and without a setter, so protobuf-net adds decoded items to this list; an empty
    /// list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<SWUserData> _dataList = new global::System.Collections.Generic.List<SWUserData>();
    [global::ProtoBuf.ProtoMember(1, Name=@"dataList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<SWUserData> dataList
    {
      get { return _dataList; }
    }
  
    private readonly global::System.Collections.Generic.List<int> _uuids = new global::System.Collections.Generic.List<int>();
    /// <summary>
    /// Written as one varint entry per uuid, not packed, because the member sets no IsPacked.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"uuids", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> uuids
    {
      get { return _uuids; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
