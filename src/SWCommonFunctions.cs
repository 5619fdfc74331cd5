/*
 * Returns the caller's own TalkMember through a static call that forwards to
 * SWDataAdapterUtil.GetSelfTalkMember, so no component instance is needed.
 */
using UnityEngine;
using MITEVEX.App.UIAdapter;

/*
 * 使用方法： 如SWCommonFunctions.GetSelfMemberFromOC();
 */
public class SWCommonFunctions : MonoBehaviour {

    /// <summary>
    /// 获取自身的TalkMember信息
    /// </summary>
    /// <returns></returns>
    public static TalkMember GetSelfMemberFromOC()
    {
        return SWDataAdapterUtil.GetSelfTalkMember();
    }
}
