/*
 * Wraps one string for protobuf-net as field 1; fields it does not know go to the extension
 * object.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageString")]
  public class RPCMessageString : global::ProtoBuf.IExtensible
  {
    public RPCMessageString() {}
    
    private string _paraStr = string.Empty;
    /// <summary>
    /// "" equals DefaultValue and is not written, so a message holding "" and no extension fields
    /// encodes to no bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"paraStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string paraStr
    {
      get { return _paraStr; }
      set { _paraStr = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
