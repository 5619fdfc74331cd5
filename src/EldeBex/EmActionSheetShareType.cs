/*
 * Share kinds for an action sheet as a protobuf-net enum. The ProtoEnum names and values mirror
 * the C# members, and -1 means no share.
 */
using ProtoBuf;
namespace EldeBex
{
    [ProtoContract(Name = @"EmActionSheetShareType")]
    public enum EmActionSheetShareType
    {
        [ProtoEnum(Name = @"E_ShareType_None", Value = -1)]
        E_ShareType_None = -1,
        [ProtoEnum(Name = @"E_ShareType_Gif", Value = 0)]
        E_ShareType_Gif = 0,
        [ProtoEnum(Name = @"E_ShareType_Profile", Value = 1)]
        E_ShareType_Profile = 1,
        [ProtoEnum(Name = @"E_ShareType_3DTalk", Value = 2)]
        E_ShareType_3DTalk = 2
    }
}
