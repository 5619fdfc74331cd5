/*
 * Protobuf-net message grouping SWCloud3DDressUpInfo entries with an optional
 * Cloud3DDressUpExtraInfo, raw name bytes and a sex string. A read fills infolist in place and
 * leaves absent fields at their initial values: null for extra_info and name, empty for sex.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SWCloud3DDressUpType")]
  public class SWCloud3DDressUpType : global::ProtoBuf.IExtensible
  {
    public SWCloud3DDressUpType() {}
    
    /// <summary>
    /// Null means absent: a null message is not written, and after a read it stays null unless tag
    /// 1 was present, so callers must check it before use.
    /// </summary>
    private Cloud3DDressUpExtraInfo _extra_info = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"extra_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public Cloud3DDressUpExtraInfo extra_info
    {
      get { return _extra_info; }
      set { _extra_info = value; }
    }
    private readonly global::System.Collections.Generic.List<SWCloud3DDressUpInfo> _infolist = new global::System.Collections.Generic.List<SWCloud3DDressUpInfo>();
    [global::ProtoBuf.ProtoMember(2, Name=@"infolist", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<SWCloud3DDressUpInfo> infolist
    {
      get { return _infolist; }
    }
  
    /// <summary>
    /// Kept as raw bytes; nothing here decodes them as text.
    /// </summary>
    private byte[] _name = null;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] name
    {
      get { return _name; }
      set { _name = value; }
    }
    private string _sex = string.Empty;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"sex", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string sex
    {
      get { return _sex; }
      set { _sex = value; }
    }

    /// <summary>
    /// Protobuf-net maps these members by their Value numbers, so renumbering changes what existing
    /// data decodes to.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name=@"EMMixZipType")]
    public enum EMMixZipType
    {
      [global::ProtoBuf.ProtoEnum(Name=@"MixZipType_IOS", Value=1)]
      MixZipType_IOS = 1,
      [global::ProtoBuf.ProtoEnum(Name=@"MixZipType_Android", Value=2)]
      MixZipType_Android = 2
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
