/*
 * Carries two ints, paraIntOne as field 1 and paraIntTwo as field 2, for protobuf-net; fields it
 * does not know stay in the extension object.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageTwoInt")]
  public class RPCMessageTwoInt : global::ProtoBuf.IExtensible
  {
    public RPCMessageTwoInt() {}
    
    private int _paraIntOne = 0;
    /// <summary>
    /// Varint; 0 is omitted, and a negative value takes ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"paraIntOne", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(0)]
    public int paraIntOne
    {
      get { return _paraIntOne; }
      set { _paraIntOne = value; }
    }
    private int _paraIntTwo = 0;
    /// <summary>
    /// Independent of field 1: either may be 0 and left out while the other is written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"paraIntTwo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(0)]
    public int paraIntTwo
    {
      get { return _paraIntTwo; }
      set { _paraIntTwo = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
