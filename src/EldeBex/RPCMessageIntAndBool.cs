/*
 * Pairs a bool (field 1) with an int (field 2) for protobuf-net; each is written only when it
 * differs from its DefaultValue, so an all-default message encodes to no bytes apart from kept
 * extension fields.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageIntAndBool")]
  public class RPCMessageIntAndBool : global::ProtoBuf.IExtensible
  {
    public RPCMessageIntAndBool() {}
    
    private bool _paraBool = false;
    /// <summary>
    /// Field 1; absent on the wire means false.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"paraBool", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(false)]
    public bool paraBool
    {
      get { return _paraBool; }
      set { _paraBool = value; }
    }
    private int _paraInt = 0;
    /// <summary>
    /// Field 2, a varint; absent on the wire means 0.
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
