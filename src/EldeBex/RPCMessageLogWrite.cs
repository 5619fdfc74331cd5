/*
 * Carries a log level and a log text for protobuf-net as fields 1 and 2, with fields it does not
 * know kept in the extension object.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageLogWrite")]
  public class RPCMessageLogWrite : global::ProtoBuf.IExtensible
  {
    public RPCMessageLogWrite() {}
    
    private int _logLevel = 0;
    /// <summary>
    /// Level 0 matches DefaultValue and is left off the wire; a reader without field 1 keeps 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"logLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(0)]
    public int logLevel
    {
      get { return _logLevel; }
      set { _logLevel = value; }
    }
    private string _logValue = string.Empty;
    /// <summary>
    /// An empty text is not written and reads back as "".
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"logValue", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string logValue
    {
      get { return _logValue; }
      set { _logValue = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
