/// <summary>
/// Photo sizes of a talk member, shared with the native app.
/// </summary>
[ProtoBuf.ProtoContract(Name = @"EMTalkMemberPhotoSize")]
public enum EMTalkMemberPhotoSize
{
	[ProtoBuf.ProtoEnum(Name = @"MemberPhotoBig", Value = 1)]
	MemberPhotoBig = 1
}
