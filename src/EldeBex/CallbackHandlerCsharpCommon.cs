#pragma warning disable 1591
namespace EldeBex
{
  /// <summary>
  /// Carries an error's message and stack trace as two optional strings, either of which may be
  /// empty on the wire.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PRCMessageException")]
  public class PRCMessageException : global::ProtoBuf.IExtensible
  {
    public PRCMessageException() {}
    
    /// <summary>
    /// Starts as the empty string rather than null; with DefaultValue("") protobuf-net omits the
    /// field while it still equals "", so an empty message and an absent one read back the same
    /// way.
    /// </summary>
    private string _message = string.Empty;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"message", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string message
    {
      get { return _message; }
      set { _message = value; }
    }
    /// <summary>
    /// stacktrace follows the same empty-string default and omission rule as message.
    /// </summary>
    private string _stacktrace = string.Empty;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"stacktrace", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string stacktrace
    {
      get { return _stacktrace; }
      set { _stacktrace = value; }
    }
    /// <summary>
    /// Holds fields read from the wire that have no matching ProtoMember;
    /// Extensible.GetExtensionObject creates it on demand only when createIfMissing is true, so a
    /// message with no unknown fields keeps it null.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PRCMessageUiSwitchParam")]
  public class PRCMessageUiSwitchParam : global::ProtoBuf.IExtensible
  {
    public PRCMessageUiSwitchParam() {}
    
    /// <summary>
    /// TwosComplement writes the enum as a varint of its numeric value; when it equals
    /// Em_UiSwitchTypeNone it is not written at all, and a reader then sees Em_UiSwitchTypeNone
    /// again.
    /// </summary>
    private EmUiSwitchType _switchType = EmUiSwitchType.Em_UiSwitchTypeNone;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"switchType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(EmUiSwitchType.Em_UiSwitchTypeNone)]
    public EmUiSwitchType switchType
    {
      get { return _switchType; }
      set { _switchType = value; }
    }
    /// <summary>
    /// Raw bytes written as one length-delimited field; null, the default, is left out of the
    /// output.
    /// </summary>
    private byte[] _switchParam = null;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"switchParam", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public byte[] switchParam
    {
      get { return _switchParam; }
      set { _switchParam = value; }
    }
    /// <summary>
    /// As with switchType, E_None is the skipped default, so a message only carries animType when
    /// another value is set.
    /// </summary>
    private EmSwitchAnimType _animType = EmSwitchAnimType.E_None;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"animType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(EmSwitchAnimType.E_None)]
    public EmSwitchAnimType animType
    {
      get { return _animType; }
      set { _animType = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SWFaceAvatarParam")]
  public class SWFaceAvatarParam : global::ProtoBuf.IExtensible
  {
    public SWFaceAvatarParam() {}
    
    /// <summary>
    /// uuid is optional here with default 0, so a uuid of 0 is not sent and reads back as 0;
    /// SWUserData instead marks its uuid required.
    /// </summary>
    private int _uuid = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"uuid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int uuid
    {
      get { return _uuid; }
      set { _uuid = value; }
    }
    /// <summary>
    /// This and the three string fields after it start empty and are left out while empty; this
    /// class stores them as given, with no parsing or checks.
    /// </summary>
    private string _faceJasonStr = string.Empty;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"faceJasonStr", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string faceJasonStr
    {
      get { return _faceJasonStr; }
      set { _faceJasonStr = value; }
    }
    private string _textureUrl = string.Empty;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"textureUrl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string textureUrl
    {
      get { return _textureUrl; }
      set { _textureUrl = value; }
    }
    private string _bigTextureUrl = string.Empty;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"bigTextureUrl", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string bigTextureUrl
    {
      get { return _bigTextureUrl; }
      set { _bigTextureUrl = value; }
    }
    private string _bodyColorParamJason = string.Empty;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"bodyColorParamJason", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string bodyColorParamJason
    {
      get { return _bodyColorParamJason; }
      set { _bodyColorParamJason = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SWEquipInfo")]
  public class SWEquipInfo : global::ProtoBuf.IExtensible
  {
    public SWEquipInfo() {}
    
    /// <summary>
    /// Each slot id is a string; an unset slot is the empty string, not null, unless a caller
    /// assigns null through the setter.
    /// </summary>
    private int _uuid = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"uuid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int uuid
    {
      get { return _uuid; }
      set { _uuid = value; }
    }
    private string _hairId = string.Empty;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"hairId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string hairId
    {
      get { return _hairId; }
      set { _hairId = value; }
    }
    private string _topsId = string.Empty;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"topsId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string topsId
    {
      get { return _topsId; }
      set { _topsId = value; }
    }
    private string _bottomsId = string.Empty;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"bottomsId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string bottomsId
    {
      get { return _bottomsId; }
      set { _bottomsId = value; }
    }
    private string _shoesId = string.Empty;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"shoesId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string shoesId
    {
      get { return _shoesId; }
      set { _shoesId = value; }
    }
    private string _suitId = string.Empty;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"suitId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string suitId
    {
      get { return _suitId; }
      set { _suitId = value; }
    }
    private string _haircolorId = string.Empty;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"haircolorId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string haircolorId
    {
      get { return _haircolorId; }
      set { _haircolorId = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SWUserAttrInfo")]
  public class SWUserAttrInfo : global::ProtoBuf.IExtensible
  {
    public SWUserAttrInfo() {}
    
    private int _uuid = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"uuid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int uuid
    {
      get { return _uuid; }
      set { _uuid = value; }
    }
    /// <summary>
    /// IsRequired = true with no DefaultValue means the serializer always writes is3DRead, even
    /// when it is 0, unlike uuid above, which is skipped at 0.
    /// </summary>
    private int _is3DRead = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"is3DRead", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int is3DRead
    {
      get { return _is3DRead; }
      set { _is3DRead = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SWUserData")]
  public class SWUserData : global::ProtoBuf.IExtensible
  {
    public SWUserData() {}
    
    /// <summary>
    /// uuid and modelId have no initializer and are marked required, so both are always written;
    /// modelId starts as null, unlike the empty-string defaults of the optional strings below.
    /// </summary>
    private int _uuid;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"uuid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int uuid
    {
      get { return _uuid; }
      set { _uuid = value; }
    }
    private string _modelId;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"modelId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string modelId
    {
      get { return _modelId; }
      set { _modelId = value; }
    }
    private string _name = string.Empty;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private string _firstLetter = string.Empty;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"firstLetter", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string firstLetter
    {
      get { return _firstLetter; }
      set { _firstLetter = value; }
    }
    /// <summary>
    /// Plain optional int: 0 is the default and is not sent.
    /// </summary>
    private int _screen360Id = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"screen360Id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int screen360Id
    {
      get { return _screen360Id; }
      set { _screen360Id = value; }
    }
    /// <summary>
    /// The three sub-messages start null and a null one is omitted; when present, each is written
    /// as a nested length-delimited message under its own tag, and reading it back creates an
    /// instance of the nested class.
    /// </summary>
    private SWFaceAvatarParam _avatarParam = null;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"avatarParam", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public SWFaceAvatarParam avatarParam
    {
      get { return _avatarParam; }
      set { _avatarParam = value; }
    }
    private SWUserAttrInfo _attrInfo = null;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"attrInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public SWUserAttrInfo attrInfo
    {
      get { return _attrInfo; }
      set { _attrInfo = value; }
    }
    private SWEquipInfo _equipInfo = null;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"equipInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public SWEquipInfo equipInfo
    {
      get { return _equipInfo; }
      set { _equipInfo = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PRCMessageUserList")]
  public class PRCMessageUserList : global::ProtoBuf.IExtensible
  {
    public PRCMessageUserList() {}
    
    /// <summary>
    /// Repeated field backed by a readonly list with only a getter: callers fill it with Add or
    /// AddRange, and protobuf-net deserializes by appending to this same list, so reading into an
    /// instance that already holds users adds to them instead of replacing them. An empty list
    /// writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<SWUserData> _userList = new global::System.Collections.Generic.List<SWUserData>();
    [global::ProtoBuf.ProtoMember(1, Name=@"userList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<SWUserData> userList
    {
      get { return _userList; }
    }
  
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RPCMessageToastParam")]
  public class RPCMessageToastParam : global::ProtoBuf.IExtensible
  {
    public RPCMessageToastParam() {}
    
    /// <summary>
    /// tips follows the empty-string rule; since both toast fields are optional, a toast left at
    /// its defaults serializes to zero bytes.
    /// </summary>
    private string _tips = string.Empty;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"tips", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string tips
    {
      get { return _tips; }
      set { _tips = value; }
    }
    /// <summary>
    /// FixedSize stores the float as 4 bytes; 0 is the default and is omitted, so a reader cannot
    /// tell a duration of 0 from an unset one.
    /// </summary>
    private float _duration = default(float);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"duration", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float duration
    {
      get { return _duration; }
      set { _duration = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Cloud3DDressUpExtraInfo")]
  public class Cloud3DDressUpExtraInfo : global::ProtoBuf.IExtensible
  {
    public Cloud3DDressUpExtraInfo() {}
    
    /// <summary>
    /// Both lists are repeated string fields that keep element order and duplicates; like userList
    /// they are get-only and filled in place.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _haircolor = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(1, Name=@"haircolor", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> haircolor
    {
      get { return _haircolor; }
    }
  
    private readonly global::System.Collections.Generic.List<string> _tabcolorList = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(2, Name=@"tabcolorList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> tabcolorList
    {
      get { return _tabcolorList; }
    }
  
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
