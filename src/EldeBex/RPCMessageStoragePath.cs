/*
 * Carries two directory strings, rootDir as field 1 and tempDir as field 2, for protobuf-net;
 * fields it does not know are kept in the extension object.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageStoragePath")]
  public class RPCMessageStoragePath : global::ProtoBuf.IExtensible
  {
    public RPCMessageStoragePath() {}
    
    private string _rootDir = string.Empty;
    /// <summary>
    /// Starts as ""; an empty value is not written, and a reader that gets no field 1 keeps "".
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"rootDir", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string rootDir
    {
      get { return _rootDir; }
      set { _rootDir = value; }
    }
    private string _tempDir = string.Empty;
    /// <summary>
    /// Field 2, independent of field 1: either may be absent, and an absent one reads back as "".
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"tempDir", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string tempDir
    {
      get { return _tempDir; }
      set { _tempDir = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
