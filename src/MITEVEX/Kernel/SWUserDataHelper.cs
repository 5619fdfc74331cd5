/*
 * Turns user records into TalkMember entries and sorts them. ConvertUserToTalkMember copies
 * identity, avatar and equip data and, when asked, fills sort letters from the name and flags
 * unread members. ConvertUserListToTalkMemberList drops records that fail conversion and sorts the
 * rest. With markNew, unread members come first; within the same read state, members whose
 * firstLetter is "#" go after all others, and each group is ordered by fullLetter.
 */
using UnityEngine;
using System.Collections.Generic;
using EldeBex;
using MITEVEX.Common;

namespace MITEVEX.Kernel
{
    public static class SWUserDataHelper
    {
        private static string NEW_CHARACTRE = "新";

        public static List<TalkMember> ConvertUserListToTalkMemberList(List<SWUserData> userDataList, bool calcuAZ = false, bool markNew = false)
        {
            List<TalkMember> talkMemberDataList = new List<TalkMember>();
            if (userDataList != null)
            {
                foreach (SWUserData userData in userDataList)
                {

                    TalkMember talkMemberData = ConvertUserToTalkMember(userData, calcuAZ, markNew);
                    if (talkMemberData != null)
                    {
                        talkMemberDataList.Add(talkMemberData);
                    }
                }
            }

            // List.Sort is not stable, so members that compare equal may come out in any order.
            talkMemberDataList.Sort(
                     (TalkMember left, TalkMember right) =>
                     {
                         // Is3DNewRead is true for read members, so an unread left (false) against
                         // a read right (true) gives -1 and the unread one comes first.
                         if (markNew)
                         {
                             if (left.Is3DNewRead != right.Is3DNewRead)
                             {
                                 if (!left.Is3DNewRead && right.Is3DNewRead)
                                 {
                                     return -1;
                                 }
                                 else if (left.Is3DNewRead && !right.Is3DNewRead)
                                 {
                                     return 1;
                                 }
                             }
                         }


                         // string.Compare here is culture-sensitive. Two "#" members are ordered
                         // by fullLetter, and a single "#" member sorts after a non-"#" one.
                         if (left.firstLetter == "#" && right.firstLetter == "#")
                         {
                             return string.Compare(left.fullLetter, right.fullLetter);
                         }
                         else if (left.firstLetter == "#")
                         {
                             return 1;
                         }
                         else if (right.firstLetter == "#")
                         {
                             return -1;
                         }
                         return string.Compare(left.fullLetter, right.fullLetter);
                     }
                );

            return talkMemberDataList;

        }

        /// <summary>
        /// Returns null only for a missing record or a uuid of zero or less; a missing name or
        /// modelId is logged, but the member is still built.
        /// </summary>
        public static TalkMember ConvertUserToTalkMember(SWUserData userData, bool calcuAZ = false, bool markNew = false)
        {
            if (userData == null || userData.uuid <= 0)
            {
                SWLogUtil.Error("ConvertUserToTalkMember fail:nil");
                return null;
            }
            if (string.IsNullOrEmpty(userData.modelId) || string.IsNullOrEmpty(userData.name))
            {
                SWLogUtil.Error(string.Format("ConvertUserToTalkMember fail uuid:{0}, name:{1}, modelId:{2}",
                  userData.uuid, userData.name, userData.modelId));
            }

            TalkMember talkMemberData = new TalkMember();
            talkMemberData.memberUuid = userData.uuid;
            talkMemberData.memberName = userData.name;
            talkMemberData.fullLetter = userData.firstLetter;

            // Without markNew, or when attrInfo is null, the member counts as read and so is never
            // moved ahead by the unread rule in the list sort.
            if (markNew && userData != null && userData.attrInfo != null)
            {
                talkMemberData.Is3DNewRead = 1 == userData.attrInfo.is3DRead;
            }
            else
            {
                talkMemberData.Is3DNewRead = true;
            }

            // fullLetter, first copied from userData.firstLetter, and firstLetter are passed by
            // reference to GetChineseSpell along with the name. Example: with markNew on Android
            // and attrInfo null, a member gets the NEW_CHARACTRE label but still counts as read,
            // so it sorts by fullLetter rather than ahead of the others.
            if (calcuAZ)
            {
                SWPinyinConverter.GetChineseSpell(talkMemberData.memberName, ref talkMemberData.fullLetter, ref talkMemberData.firstLetter, false);
                if (markNew && userData.attrInfo != null && userData.attrInfo.is3DRead == 0)
                {
                    talkMemberData.firstLetter = NEW_CHARACTRE;
                }

                // 通讯录和非通讯录通过attrInfo区分。非通讯录不做准确，通讯录因为是缓存，所以不能粗暴的依赖于该判断。
                // 仅在mobile上使用。
                if (markNew && UnityEngine.Application.platform == RuntimePlatform.Android && userData.attrInfo == null)
                {

                    talkMemberData.firstLetter = NEW_CHARACTRE;
                }
            }

            talkMemberData.modelName = userData.modelId;

            if (userData.avatarParam != null)
            {
                talkMemberData.faceJsonString = userData.avatarParam.faceJasonStr;
                talkMemberData.textureUrl = userData.avatarParam.textureUrl;
                talkMemberData.bigTextureUrl = userData.avatarParam.bigTextureUrl;
                talkMemberData.bodyColorParamJson = userData.avatarParam.bodyColorParamJason;
            }

            // equipJsonString is filled only when GetEquipInfoJsNode returns a node; otherwise it
            // keeps its default.
            talkMemberData.equipJsonInfo = SWEquipService.GetEquipInfoJsNode(userData.equipInfo);
            if (talkMemberData.equipJsonInfo != null)
            {
                talkMemberData.equipJsonString = talkMemberData.equipJsonInfo.ToString();
            }

            return talkMemberData;

        }
    }
}
