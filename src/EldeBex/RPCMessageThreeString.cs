/*
 * Carries three strings for protobuf-net, each written only when it is not "", with fields it does
 * not know kept in the extension object.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageThreeString")]
  public class RPCMessageThreeString : global::ProtoBuf.IExtensible
  {
    public RPCMessageThreeString() {}
    
    private string _paraStrOne = string.Empty;
    /// <summary>
    /// Field 1; starts as "", and an empty value is left off the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"paraStrOne", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string paraStrOne
    {
      get { return _paraStrOne; }
      set { _paraStrOne = value; }
    }
    private string _paraStrThree = string.Empty;
    /// <summary>
    /// Tags follow declaration order, not the names: paraStrThree is field 2 and paraStrTwo is
    /// field 3, so a peer must match these fields by tag.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"paraStrThree", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string paraStrThree
    {
      get { return _paraStrThree; }
      set { _paraStrThree = value; }
    }
    private string _paraStrTwo = string.Empty;
    /// <summary>
    /// Field 3; starts as "" like the other two, so a missing field reads back as "".
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"paraStrTwo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string paraStrTwo
    {
      get { return _paraStrTwo; }
      set { _paraStrTwo = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
