/*
 * Handles the native callback sent after a face scan and avatar upload. It parses a JSON string,
 * copies its fields into a new ProfileInfo and pushes it to the profile scene controller. It then
 * replaces the equipment info and finally refreshes the local self talk member. The constructor
 * does nothing; the handler is static and needs no instance.
 */
using MITEVEX.Kernel;
using EldeBex;
using SimpleJSON;
using ProtoBuf;
using MITEVEX.Common;

namespace MITEVEX.App.UIAdapter
{
    public class SWScanFaceAdapter
    {
        public SWScanFaceAdapter()
        {

        }

        /// <summary>
        ///  终端扫脸并完成上传头像后回调的方法
        /// </summary>
        public static void onScanFaceUpdateProfile(string info)
        {

            // Null or empty input is logged as an error and ignored, and no profile, equipment or
            // member update happens.
            if (info == null || info.Length == 0)
            {
                SWLogUtil.Error($"onScanFaceUpdateProfile nil");
                return;
            }
            // Each field below is read by key from this one parsed node.
            JSONNode infoNode = JSON.Parse(info);
            string name = infoNode["name"].Value;
            int uuid = infoNode["uuid"].AsInt;
            string headTextureUrl = infoNode["faceTex"].Value;
            string headSmallTextureUrl = infoNode["faceSmallTex"].Value;
            string bodyColorParamJson = infoNode["bodyColorParamJson"].Value;
            string modelName = infoNode["modelName"].Value;
            string faceVertexJson = infoNode["faceJson"].Value;

            SWLogUtil.Debug($"onScanFaceUpdateProfile: \n name: {name}\nuuid: {uuid}\nfaceTex:{headTextureUrl}\nbodyColorParamJson:{bodyColorParamJson}\nmodelName:{modelName}\nfaceVertexInfo:{faceVertexJson}");
            ProfileInfo profileInfo = new ProfileInfo();
            // uuid comes from AsInt, so the value in the payload is read as an integer.
            profileInfo.uuid = uuid;
            profileInfo.userName = name;
            profileInfo.modelName = modelName;
            profileInfo.setHeadTextureURL(headTextureUrl);
            profileInfo.setHeadSmallTextureURL(headSmallTextureUrl);
            profileInfo.setBodyColorParamJson(bodyColorParamJson);
            profileInfo.faceVertexJson = faceVertexJson;
            ProfileSceneController.GetInstance().UpdateProfileInfo(profileInfo);
            //  第二个参数为isClear，清除旧的快照，做全量更新.
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                // On Android, equipInfo is carried as a JSON string nested inside the payload, so
                // it is parsed a second time. Other platforms pass the node straight through.
                var equipInfo = SimpleJSON.JSON.Parse(infoNode["equipInfo"]);
                ProfileSceneController.GetInstance().UpdateEquipmentInfo(equipInfo, true);
            }
            else
            {
                ProfileSceneController.GetInstance().UpdateEquipmentInfo(infoNode["equipInfo"], true);
            }
            //这里更新一下本地的selfTalkMember
            TalkMemberManager.GetInstance().UpdateSelfTalkMemberInfo();
        }

    }
}
