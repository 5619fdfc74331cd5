/*
 * Wraps one bool for protobuf-net as field 1, keeping fields it does not know in its extension
 * object.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageBool")]
  public class RPCMessageBool : global::ProtoBuf.IExtensible
  {
    public RPCMessageBool() {}
    
    private bool _paraBool = false;
    /// <summary>
    /// false equals DefaultValue, so only true is written; a message without the field reads back
    /// as false.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"paraBool", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(false)]
    public bool paraBool
    {
      get { return _paraBool; }
      set { _paraBool = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
