/*
 * Protobuf-net message for one entry of SWCloud3DDressUpInfo.zipinfo: raw name bytes, two strings
 * and two unsigned numbers under tags 1 to 5. Absent fields keep the initial values set here
 * (null, empty or 0), and fields still equal to their DefaultValue are not written.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SWCloud3DDressUpZipInfo")]
  public class SWCloud3DDressUpZipInfo : global::ProtoBuf.IExtensible
  {
    public SWCloud3DDressUpZipInfo() {}
    
    /// <summary>
    /// A null array writes nothing, and after a read an absent tag leaves it null.
    /// </summary>
    private byte[] _zipname = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"zipname", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] zipname
    {
      get { return _zipname; }
      set { _zipname = value; }
    }
    private string _zipmd5 = string.Empty;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"zipmd5", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string zipmd5
    {
      get { return _zipmd5; }
      set { _zipmd5 = value; }
    }
    private string _zipurl = string.Empty;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"zipurl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string zipurl
    {
      get { return _zipurl; }
      set { _zipurl = value; }
    }
    private uint _version = 0u;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(0u)]
    public uint version
    {
      get { return _version; }
      set { _version = value; }
    }
    /// <summary>
    /// A plain uint, not EMMixZipType, so any 32-bit value decodes without a check against that
    /// enum's members; 0 is the default and is skipped on write.
    /// </summary>
    private uint _ziptype = 0u;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ziptype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(0u)]
    public uint ziptype
    {
      get { return _ziptype; }
      set { _ziptype = value; }
    }
    /// <summary>
    /// Keeps fields with undeclared tags across a read and write; GetExtensionObject creates it
    /// only on demand.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
