/// <summary>
/// Items of the native conversation-detail menu, sent by number to the native share sheet.
/// </summary>
[ProtoBuf.ProtoContract(Name = @"EMConversationDetailMenuIndex")]
public enum EMConversationDetailMenuIndex
{
	[ProtoBuf.ProtoEnum(Name = @"EM_CONVERSATION_DETAIL_MENU_SHARE", Value = 0)]
	EM_CONVERSATION_DETAIL_MENU_SHARE = 0
}
