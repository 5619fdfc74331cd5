/*
 * Carries an SWEquipInfo as a nested message (field 1) and a name (field 2) for protobuf-net;
 * fields it does not know stay in the extension object.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageUpdateProfile")]
  public class RPCMessageUpdateProfile : global::ProtoBuf.IExtensible
  {
    public RPCMessageUpdateProfile() {}
    
    private SWEquipInfo _equipInfo = null;
    /// <summary>
    /// Null is not written, and a reader that finds no field 1 leaves it null, so it may be null
    /// after reading.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"equipInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public SWEquipInfo equipInfo
    {
      get { return _equipInfo; }
      set { _equipInfo = value; }
    }
    private string _name = string.Empty;
    /// <summary>
    /// "" is left off the wire and is what a reader gets when field 2 is absent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
