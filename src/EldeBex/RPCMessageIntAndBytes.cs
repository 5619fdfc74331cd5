/*
 * Pairs a byte payload (field 1) with an int (field 2) for protobuf-net; fields it does not know
 * are kept in the extension object and written back.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageIntAndBytes")]
  public class RPCMessageIntAndBytes : global::ProtoBuf.IExtensible
  {
    public RPCMessageIntAndBytes() {}
    
    private byte[] _paraData = null;
    /// <summary>
    /// Written as a length plus the bytes; null is left out, and a reader that finds no field 1
    /// keeps null.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"paraData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] paraData
    {
      get { return _paraData; }
      set { _paraData = value; }
    }
    private int _paraInt = 0;
    /// <summary>
    /// Varint; 0 is left out, and a reader that finds no field 2 keeps 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"paraInt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
