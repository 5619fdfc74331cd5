/*
 * Envelope for one call: a required command enum, an optional byte payload, an int flag and a long
 * taskId, mapped by protobuf-net through the member tags; fields it does not know are kept in
 * extensionObject.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessage")]
  public class RPCMessage : global::ProtoBuf.IExtensible
  {
    public RPCMessage() {}
    
    private EmRpcCmd _cmd;
    /// <summary>
    /// Required, so protobuf-net writes it even when it holds its default; a new instance starts at
    /// the enum's zero value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"cmd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public EmRpcCmd cmd
    {
      get { return _cmd; }
      set { _cmd = value; }
    }
    private byte[] _param = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"param", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] param
    {
      get { return _param; }
      set { _param = value; }
    }
    private int _flag = 0;
    /// <summary>
    /// Optional; 0 equals DefaultValue and is left off the wire, so a reader without field 3 keeps
    /// 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"flag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(0)]
    public int flag
    {
      get { return _flag; }
      set { _flag = value; }
    }
    private long _taskId = 0L;
    /// <summary>
    /// Written as a varint, so a taskId from 1 to 127 takes one byte after the tag; 0L is omitted.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"taskId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(0L)]
    public long taskId
    {
      get { return _taskId; }
      set { _taskId = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
