/*
 * Wraps one byte array for protobuf-net as field 1, with fields it does not know kept in the
 * extension object.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageBytes")]
  public class RPCMessageBytes : global::ProtoBuf.IExtensible
  {
    public RPCMessageBytes() {}
    
    private byte[] _paraData = null;
    /// <summary>
    /// Length-delimited field; null is not written, and a reader keeps null when the field is
    /// absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"paraData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] paraData
    {
      get { return _paraData; }
      set { _paraData = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
