/*
 * Protobuf-net root of the dress-up data. infolist holds SWCloud3DDressUpType entries, each of
 * these holds SWCloud3DDressUpInfo entries, and those hold SWCloud3DDressUpZipInfo entries, with a
 * 64-bit version beside the list.
 */
namespace EldeBex
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SWCloud3DDressUpList")]
  public class SWCloud3DDressUpList : global::ProtoBuf.IExtensible
  {
    public SWCloud3DDressUpList() {}
    
    private readonly global::System.Collections.Generic.List<SWCloud3DDressUpType> _infolist = new global::System.Collections.Generic.List<SWCloud3DDressUpType>();
    [global::ProtoBuf.ProtoMember(1, Name=@"infolist", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<SWCloud3DDressUpType> infolist
    {
      get { return _infolist; }
    }
  
    /// <summary>
    /// Stays 0 when the field is absent from the data, and 0 is not written.
    /// </summary>
    private long _version = 0L;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(0L)]
    public long version
    {
      get { return _version; }
      set { _version = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
