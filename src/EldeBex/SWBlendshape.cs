/*
 * Holds a protobuf-net message with a numeric type in field 1, a list of SWBlendshapeUnit in field
 * 2 and an optional byte array in field 3. Any fields not declared here are kept in a lazily
 * created extension object.
 */
using System.Collections.Generic;

namespace EldeBex
{
    [System.Serializable, ProtoBuf.ProtoContract(Name=@"SWBlendshape")]
    public class SWBlendshape : ProtoBuf.IExtensible
    {
        private uint _type;
        private byte[] _unitsBytes;
        private ProtoBuf.IExtension extensionObject;

        /// <summary>
        /// Encoded as a plain varint; with the zero default and IsRequired false, a zero value is
        /// left out of the output.
        /// </summary>
        [ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"type", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
        [System.ComponentModel.DefaultValue(default(uint))]
        public uint type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// The list has no setter, so deserialization appends into this same instance; callers
        /// change it by clearing or adding, not by replacing it.
        /// </summary>
        private readonly System.Collections.Generic.List<SWBlendshapeUnit> _units = new System.Collections.Generic.List<SWBlendshapeUnit>();

        [ProtoBuf.ProtoMember(2, Name=@"units", DataFormat = ProtoBuf.DataFormat.Default)]
        public List<SWBlendshapeUnit> units
        {
            get { return _units; }
        }

        /// <summary>
        /// A null value matches the default and is not written.
        /// </summary>
        [ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"unitsBytes", DataFormat = ProtoBuf.DataFormat.Default)]
        [System.ComponentModel.DefaultValue(default(byte[]))]
        public byte[] unitsBytes
        {
            get { return _unitsBytes; }
            set { _unitsBytes = value; }
        }

        /// <summary>
        /// Unknown fields are kept in extensionObject, which is created here only when
        /// createIfMissing is true.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
