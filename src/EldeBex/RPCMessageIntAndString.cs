/*
 * Pairs an int (field 1) with a string (field 2) for protobuf-net; the string starts as "" rather
 * than null, so a message read without field 2 holds "" there.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageIntAndString")]
  public class RPCMessageIntAndString : global::ProtoBuf.IExtensible
  {
    public RPCMessageIntAndString() {}
    
    private int _paraInt = 0;
    /// <summary>
    /// Varint; 0 is omitted.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"paraInt", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(0)]
    public int paraInt
    {
      get { return _paraInt; }
      set { _paraInt = value; }
    }
    private string _paraStr = string.Empty;
    /// <summary>
    /// "" equals DefaultValue and is not written; any other string goes out as UTF-8 with a length
    /// prefix.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"paraStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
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
