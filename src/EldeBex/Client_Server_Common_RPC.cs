/*
 * Defines the protobuf-net message contracts that client and server share for RPC: call members
 * and member lists, video device open parameters, the current call state, avatar and face
 * blendshape configuration, and click and value reports. Every class carries ProtoContract and
 * ProtoMember attributes, so protobuf-net writes each property under its field number and reads it
 * back into a fresh instance built by the parameterless constructor. The contracts nest:
 * RPC_CurrentNative_TalkInfo holds an RPC_Talk_MemberList, which holds RPC_Talk_Member items, and
 * SWBlendshapeUnit holds an SWWrapperVector3. Each class also keeps an IExtension store, so fields
 * it does not declare survive a read and a re-write.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ProtoBuf;

namespace EldeBex
{
    [Serializable, ProtoContract(Name=@"RPC_Talk_Member")]
    public class RPC_Talk_Member : IExtensible
    {
        private int _uuid;
        private int _status;
        private SWUserData _userData;
        private IExtension extensionObject;

        public RPC_Talk_Member()
        {
        }
	
        /// <summary>
        /// Hands protobuf-net the per-instance store for fields this contract does not declare.
        /// Extensible.GetExtensionObject creates that store in extensionObject only when
        /// createIfMissing is true, so a message that never meets unknown fields keeps it null.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }

        /// <summary>
        /// These are optional fields with DefaultValue(0). protobuf-net skips any value equal to
        /// the default, so a uuid of 0 is not sent and an absent field reads back as 0.
        /// TwosComplement encodes the value as a plain varint.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name=@"uuid", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int uuid
        {
            get { return this._uuid; }
            set { this._uuid = value; }
        }

        [ProtoMember(2, IsRequired = false, Name=@"status", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int status
        {
            get { return this._status; }
            set { this._status = value; }
        }
        /// <summary>
        /// Nested message whose default is null. No field 3 is written while userData is unset, and
        /// a message without it deserializes with userData still null.
        /// </summary>
        [ProtoMember(3, IsRequired = false, Name=@"userData", DataFormat = DataFormat.Default), DefaultValue(null)]
        public SWUserData userData
        {
            get { return this._userData;}
            set { this._userData = value; }
        }
    }

    /// <summary>
    /// Wraps the member list of a call together with inviterUuid. RPC_CurrentNative_TalkInfo embeds
    /// it as currentMemberList.
    /// </summary>
    [Serializable, ProtoContract(Name=@"RPC_Talk_MemberList")]
    public class RPC_Talk_MemberList : IExtensible
    {
        /// <summary>
        /// Created once and readonly, so memberList is never null. Callers fill it through the
        /// getter, and protobuf-net adds decoded members into this same list instead of assigning a
        /// new one.
        /// </summary>
        private readonly List<RPC_Talk_Member> _memberList = new List<RPC_Talk_Member>();

        private int _inviterUuid;
        private IExtension extensionObject;


        public RPC_Talk_MemberList()
        {
        }
	
        /// <summary>
        /// Repeated field 1 with no DefaultValue. An empty list writes nothing, and each element is
        /// written as its own embedded RPC_Talk_Member.
        /// </summary>
        [ProtoMember(1, Name=@"memberList", DataFormat = DataFormat.Default)]
        public List<RPC_Talk_Member> memberList
        {
            get { return this._memberList; }
        }
        [ProtoMember(2, IsRequired = false, Name=@"inviterUuid", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int inviterUuid
        {
            get { return this._inviterUuid; }
            set { this._inviterUuid = value; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Parameters for opening a video device: the open model and the camera type, both enums sent
    /// as varints.
    /// </summary>
    [Serializable, ProtoContract(Name=@"RPC_VideoDevice_OpenParam")]
    public class RPC_VideoDevice_OpenParam : IExtensible
    {

        /// <summary>
        /// Starts at the same value that model's DefaultValue names, so a param built without
        /// touching model sends no field 1.
        /// </summary>
        private Em_VideoOpenModel _model = Em_VideoOpenModel.E_OpenModel_None;
        private Em_VideoCameraType _type;
        private IExtension extensionObject;


        public RPC_VideoDevice_OpenParam()
        {
        }
	
        [DefaultValue(Em_VideoOpenModel.E_OpenModel_None), ProtoMember(1, IsRequired = false, Name=@"model", DataFormat = DataFormat.TwosComplement)]
        public Em_VideoOpenModel model
        {
            get { return this._model; }
            set { this._model = value; }
        }
        [DefaultValue(Em_VideoCameraType.E_Camera_Front), ProtoMember(2, IsRequired = false, Name=@"type", DataFormat = DataFormat.TwosComplement)]
        public Em_VideoCameraType type
        {
            get { return this._type; }
            set { this._type = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Snapshot of the current call: its member list, talking time, scene id and speaker and mute
    /// values. Each is an optional field written only when it differs from its default.
    /// </summary>
    [Serializable, ProtoContract(Name=@"RPC_CurrentNative_TalkInfo")]
    public class RPC_CurrentNative_TalkInfo : IExtensible
    {

        private RPC_Talk_MemberList _currentMemberList;

        private int _talkingTime;

        private int _sceneid;

        private int _speakerOn;

        private int _muteOn;

        private IExtension extensionObject;


        public RPC_CurrentNative_TalkInfo()
        {
        }
	
        [ProtoMember(1, IsRequired = false, Name=@"currentMemberList", DataFormat = DataFormat.Default), DefaultValue(null)]
        public RPC_Talk_MemberList currentMemberList
        {
            get { return this._currentMemberList; }
            set { this._currentMemberList = value; }
        }
        [ProtoMember(2, IsRequired = false, Name=@"talkingTime", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int talkingTime
        {
            get { return this._talkingTime; }
            set { this._talkingTime = value; }
        }

        [ProtoMember(3, IsRequired = false, Name=@"sceneid", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int sceneid
        {
            get { return this._sceneid; }
            set { this._sceneid = value; }
        }

        /// <summary>
        /// speakerOn and muteOn are ints, not bools. Like the other int fields here, they are
        /// written only when non-zero.
        /// </summary>
        [ProtoMember(4, IsRequired = false, Name=@"speakerOn", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int speakerOn
        {
            get { return this._speakerOn; }
            set { this._speakerOn = value; }
        }

        [ProtoMember(5, IsRequired = false, Name=@"muteOn", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int muteOn
        {
            get { return this._muteOn; }
            set { this._muteOn = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Avatar configuration reference made of a version number and a path string.
    /// </summary>
    [Serializable, ProtoContract(Name=@"RPCMessageAvatarConfig")]
    public class RPCMessageAvatarConfig : IExtensible
    {

        private int _configVer;

        /// <summary>
        /// Starts as string.Empty to match DefaultValue(""). An unset path is therefore not
        /// written, and a read without field 2 leaves "" instead of null.
        /// </summary>
        private string _configPath = string.Empty;

        private IExtension extensionObject;


        public RPCMessageAvatarConfig()
        {
        }
	
        [ProtoMember(1, IsRequired = false, Name=@"configVer", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int configVer
        {
            get { return this._configVer; }
            set { this._configVer = value; }
        }

        [ProtoMember(2, IsRequired = false, Name=@"configPath", DataFormat = DataFormat.Default), DefaultValue("")]
        public string configPath
        {
            get { return this._configPath; }
            set { this._configPath = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Serializable three-float vector, used here as the vertex delta of SWBlendshapeUnit.
    /// </summary>
    [Serializable, ProtoContract(Name=@"SWWrapperVector3")]
    public class SWWrapperVector3 : IExtensible
    {

        private float _x;

        private float _y;

        private float _z;

        private IExtension extensionObject;


        public SWWrapperVector3()
        {
        }
	
        /// <summary>
        /// FixedSize writes each float as a 4-byte value. A component equal to 0f is left out, so
        /// (0, 0, 0) adds no field bytes at all.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name=@"x", DataFormat = DataFormat.FixedSize), DefaultValue(0f)]
        public float x
        {
            get { return this._x; }
            set { this._x = value; }
        }

        [ProtoMember(2, IsRequired = false, Name=@"y", DataFormat = DataFormat.FixedSize), DefaultValue(0f)]
        public float y
        {
            get { return this._y; }
            set { this._y = value; }
        }

        [ProtoMember(3, IsRequired = false, Name=@"z", DataFormat = DataFormat.FixedSize), DefaultValue(0f)]
        public float z
        {
            get { return this._z; }
            set { this._z = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// One vertex offset, made of a vertex index and its delta vector.
    /// </summary>
    [Serializable, ProtoContract(Name=@"SWBlendshapeUnit")]
    public class SWBlendshapeUnit : IExtensible
    {

        private uint _vertexIndex;

        private SWWrapperVector3 _deltaVertics;

        private IExtension extensionObject;


        public SWBlendshapeUnit()
        {
        }
	
        /// <summary>
        /// A uint sent as a varint. An index of 0 equals the default, so it is not written and
        /// reads back as 0.
        /// </summary>
        [ProtoMember(1, IsRequired = false, Name=@"vertexIndex", DataFormat = DataFormat.TwosComplement), DefaultValue(0L)]
        public uint vertexIndex
        {
            get { return this._vertexIndex; }
            set { this._vertexIndex = value; }
        }

        /// <summary>
        /// Left null until set. A unit without a delta deserializes with deltaVertics null, so
        /// readers must check it before using x, y and z.
        /// </summary>
        [ProtoMember(2, IsRequired = false, Name=@"deltaVertics", DataFormat = DataFormat.Default), DefaultValue(null)]
        public SWWrapperVector3 deltaVertics
        {
            get { return this._deltaVertics; }
            set { this._deltaVertics = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Face avatar configuration held as four separate SWBlendshape lists for head, eyes, tongue
    /// and teeth, each in its own repeated field.
    /// </summary>
    [Serializable, ProtoContract(Name=@"SWFaceAvatarConfig")]
    public class SWFaceAvatarConfig : IExtensible
    {
        /// <summary>
        /// All four lists are readonly and created up front, so they are never null and
        /// deserialization appends into them. An empty list writes nothing.
        /// </summary>
        private readonly List<SWBlendshape> _headBlendshapes = new List<SWBlendshape>();

        private readonly List<SWBlendshape> _eyeBlendshapes = new List<SWBlendshape>();

        private readonly List<SWBlendshape> _tongueBlendshapes = new List<SWBlendshape>();

        private readonly List<SWBlendshape> _teethBlendshapes = new List<SWBlendshape>();

        private IExtension extensionObject;


        public SWFaceAvatarConfig()
        {
        }
	
        [ProtoMember(1, Name=@"headBlendshapes", DataFormat = DataFormat.Default)]
        public List<SWBlendshape> headBlendshapes
        {
            get { return this._headBlendshapes; }
        }

        [ProtoMember(2, Name=@"eyeBlendshapes", DataFormat = DataFormat.Default)]
        public List<SWBlendshape> eyeBlendshapes
        {
            get { return this._eyeBlendshapes; }
        }

        [ProtoMember(3, Name=@"tongueBlendshapes", DataFormat = DataFormat.Default)]
        public List<SWBlendshape> tongueBlendshapes
        {
            get { return this._tongueBlendshapes; }
        }

        [ProtoMember(4, Name=@"teethBlendshapes", DataFormat = DataFormat.Default)]
        public List<SWBlendshape> teethBlendshapes
        {
            get { return this._teethBlendshapes; }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Reports a click count for a pair of page id and action id.
    /// </summary>
    [Serializable, ProtoContract(Name=@"RPC_ClientClickReport")]
    public class RPC_ClientClickReport : IExtensible
    {

        /// <summary>
        /// Both enum fields start at the values their DefaultValue attributes name. A report built
        /// without setting them sends only clickCnt, and the reader gets these same values back.
        /// </summary>
        private Em_RPC_WapID _wapID = Em_RPC_WapID.SPECIAL_PAGE;

        private Em_RPC_ActionID _actionID = Em_RPC_ActionID.FreecallGroupQQInvite;

        private int _clickCnt;

        private IExtension extensionObject;


        public RPC_ClientClickReport()
        {
        }
	
        [DefaultValue(Em_RPC_WapID.SPECIAL_PAGE), ProtoMember(1, IsRequired = false, Name=@"wapID", DataFormat = DataFormat.TwosComplement)]
        public Em_RPC_WapID wapID
        {
            get { return this._wapID; }
            set { this._wapID = value; }
        }
        [DefaultValue(Em_RPC_ActionID.FreecallGroupQQInvite), ProtoMember(2, IsRequired = false, Name=@"actionID", DataFormat = DataFormat.TwosComplement)]
        public Em_RPC_ActionID actionID
        {
            get { return this._actionID; }
            set { this._actionID = value; }
        }
        [ProtoMember(3, IsRequired = false, Name=@"clickCnt", DataFormat = DataFormat.TwosComplement), DefaultValue(0)]
        public int clickCnt
        {
            get { return this._clickCnt; }
            set { this._clickCnt = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Uses the same page and action keys as RPC_ClientClickReport, with a string value in place of
    /// the count.
    /// </summary>
    [Serializable, ProtoContract(Name=@"RPC_ClientValueReport")]
    public class RPC_ClientValueReport : IExtensible
    {
        private Em_RPC_WapID _wapID = Em_RPC_WapID.SPECIAL_PAGE;

        private Em_RPC_ActionID _actionID = Em_RPC_ActionID.FreecallGroupQQInvite;

        /// <summary>
        /// The empty string matches DefaultValue(""), so an empty strValue is not written and never
        /// reads back as null.
        /// </summary>
        private string _strValue = string.Empty;

        private IExtension extensionObject;


        public RPC_ClientValueReport()
        {
        }

        [DefaultValue(Em_RPC_WapID.SPECIAL_PAGE), ProtoMember(1, IsRequired = false, Name=@"wapID", DataFormat = DataFormat.TwosComplement)]
        public Em_RPC_WapID wapID
        {
            get { return this._wapID; }
            set { this._wapID = value; }
        }
        [DefaultValue(Em_RPC_ActionID.FreecallGroupQQInvite), ProtoMember(2, IsRequired = false, Name=@"actionID", DataFormat = DataFormat.TwosComplement)]
        public Em_RPC_ActionID actionID
        {
            get { return this._actionID; }
            set { this._actionID = value; }
        }
        [ProtoMember(3, IsRequired = false, Name=@"strValue", DataFormat = DataFormat.Default), DefaultValue("")]
        public string strValue
        {
            get { return this._strValue; }
            set { this._strValue = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
