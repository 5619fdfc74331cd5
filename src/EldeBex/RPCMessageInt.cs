/*
 * Wraps one int for protobuf-net as field 1; fields it does not know go to the extension object.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageInt")]
  public class RPCMessageInt : global::ProtoBuf.IExtensible
  {
    public RPCMessageInt() {}
    
    private int _paraInt = 0;
    /// <summary>
    /// Plain varint: 0 is omitted, values 1 to 127 take one byte, and a negative value takes ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"paraInt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(0)]
    public int paraInt
    {
      get { return _paraInt; }
      set { _paraInt = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
