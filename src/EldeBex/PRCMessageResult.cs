/*
 * Carries a result as a byte payload and an int type for protobuf-net, which reads and writes it
 * by the tags on its members; fields it does not know are kept in extensionObject and written back
 * on the next serialize.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PRCMessageResult")]
  public class PRCMessageResult : global::ProtoBuf.IExtensible
  {
    public PRCMessageResult() {}
    
    private byte[] _data = null;
    /// <summary>
    /// Field 1, written as a length and then the bytes; null is not written, and a reader that
    /// finds no field 1 keeps null.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"data", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] data
    {
      get { return _data; }
      set { _data = value; }
    }
    private int _type = 0;
    /// <summary>
    /// Field 2, a plain varint; 0 matches DefaultValue and so is left off the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(0)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
