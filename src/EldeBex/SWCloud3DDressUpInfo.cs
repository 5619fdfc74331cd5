/*
 * Protobuf-net message held in SWCloud3DDressUpType.infolist, carrying its own list of
 * SWCloud3DDressUpZipInfo entries, a string list and three scalar fields. Fields are matched by
 * the ProtoMember tag numbers, not by name, so renumbering one breaks reading data already
 * written. Tags this class does not declare go to extensionObject.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SWCloud3DDressUpInfo")]
  public class SWCloud3DDressUpInfo : global::ProtoBuf.IExtensible
  {
    public SWCloud3DDressUpInfo() {}
    
    /// <summary>
    /// Getter-only and readonly: a read appends decoded entries to this existing list, and an empty
    /// list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<SWCloud3DDressUpZipInfo> _zipinfo = new global::System.Collections.Generic.List<SWCloud3DDressUpZipInfo>();
    [global::ProtoBuf.ProtoMember(1, Name=@"zipinfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<SWCloud3DDressUpZipInfo> zipinfo
    {
      get { return _zipinfo; }
    }
  
    private readonly global::System.Collections.Generic.List<string> _idlist = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(2, Name=@"idlist", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> idlist
    {
      get { return _idlist; }
    }
  
    private int _localinfo = 0;
    /// <summary>
    /// TwosComplement writes a plain varint, so a negative value takes ten bytes on the wire; a
    /// value of 0 equals the DefaultValue and is not written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"localinfo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(0)]
    public int localinfo
    {
      get { return _localinfo; }
      set { _localinfo = value; }
    }
    private string _iconurl = string.Empty;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"iconurl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string iconurl
    {
      get { return _iconurl; }
      set { _iconurl = value; }
    }
    private uint _bodymask = 0u;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"bodymask", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(0u)]
    public uint bodymask
    {
      get { return _bodymask; }
      set { _bodymask = value; }
    }
    /// <summary>
    /// Created only when GetExtensionObject is called with createIfMissing true; it holds
    /// undeclared fields so they survive a read followed by a write.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
