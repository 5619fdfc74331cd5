/*
 * Pools TalkMember body models in a static list: HideMember parks a model offscreen and adds it,
 * GetOneReuseMember takes one back out, and DestroyMember destroys one. Reuse first matches uuid,
 * model name and conversation id exactly, then falls back to any pooled model with the same name
 * and no texture or body color data, and only then instantiates a new girl or boy body.
 * CreateOneNewMember always instantiates and bypasses the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SWMemberFactory : SWBaseMononBehaviour
{
	/// <summary>
	/// Pool of hidden members; a reuse removes its entry before returning it.
	/// </summary>
	private static IList<TalkMember> memberList = new List<TalkMember>();

    public static TalkMember GetOneReuseMember(int uuid, string modelName, string convID = "")
    {
        if (memberList == null)
        {
            memberList = new List<TalkMember>();
        }
        int i;
        // 先寻找相同uuid，convID信息的成员
        for (i = 0; i < memberList.Count; i++)
        {
            TalkMember tm = memberList[i];
            if (tm.memberUuid == uuid && tm.modelName == modelName && tm.convId == convID)
            {
                // Removing at i and returning at once keeps the loop index valid.
                tm.gameObject.SetActive(true);
                memberList.RemoveAt(i);
                return tm;
            }
        }

        // 寻找没有配置身材参数模型名字相同的通用模型，这个有可能是新模型初始化的时候
        for (i = 0; i < memberList.Count; i++)
        {
            TalkMember tm = memberList[i];
            // Fallback: a pooled model with the same name and no texture URL or body color data
            // can be reconfigured for any uuid.
            if (string.IsNullOrEmpty(tm.textureUrl) && string.IsNullOrEmpty(tm.bodyColorParamJson) && tm.modelName == modelName)
            {
                tm.gameObject.SetActive(true);
                memberList.RemoveAt(i);
                return tm;
            }
        }

        // 如果不存在可复用模型，直接实例化对应性别的模型
        GameObject bodyPrefab = null;
        // A model name containing girl, such as girl0, selects the girl body; any other name
        // selects the boy body.
        if (modelName.IndexOf("girl") > -1)
        {
            bodyPrefab = AvatarClothesInit.getGirlBody();
        }
        else
        {
            bodyPrefab = AvatarClothesInit.getBoyBody();
        }
        GameObject memberObject = UnityEngine.Object.Instantiate(bodyPrefab);

        if (memberObject != null)
        {
            memberObject.SetActive(true);
        }
        // A body prefab without its own TalkMember gets one added.
        TalkMember talkMember = memberObject.GetComponent<TalkMember>();
        if (talkMember == null)
            talkMember = memberObject.AddComponent<TalkMember>();
        return talkMember;
    }

    public static TalkMember CreateOneNewMember(int uuid, string modelName, string convID = "")
    {
        GameObject bodyPrefab = null;

        if (modelName.IndexOf("girl") > -1)
        {
            bodyPrefab = AvatarClothesInit.getGirlBody();
        }
        else
        {
            bodyPrefab = AvatarClothesInit.getBoyBody();
        }

        // Unlike reuse, a missing prefab returns null here.
        if (bodyPrefab == null)
            return null;

        GameObject memberObject = UnityEngine.Object.Instantiate(bodyPrefab);
        memberObject.SetActive(true);
        TalkMember talkMember = memberObject.GetComponent<TalkMember>();
        if (talkMember == null)
            talkMember = memberObject.AddComponent<TalkMember>();
        return talkMember;
    }

    public static void HideMember(TalkMember tm)
    {
        tm.gameObject.SetActive(false);
        // Parked at 100000 on each axis while inactive, so a reused model has to be repositioned.
        tm.gameObject.transform.position = new Vector3(100000, 100000, 100000);
        memberList.Add(tm);
    }
    public static void DestroyMember(TalkMember tm)
    {
        if (tm == null) return;

        bool ifExist = false;

        // Only uuid is compared: if a pooled member shares it, its textures are kept because they
        // may still be in use.
        for (int i = 0; i < memberList.Count; i++)
        {
            TalkMember tempTm = memberList[i];
            if (tempTm.memberUuid == tm.memberUuid)
            {
                ifExist = true;
                break;
            }
        }

        // 如果已回收列表中存在相同的对象，不需要销毁texture2d对象
        if (!ifExist)
        {
            ManTextureManager.clearTextureCacheWithURL(tm.textureUrl);
            ManTextureManager.clearTextureCacheWithURL(tm.bigTextureUrl);
        }

        tm.gameObject.SetActive(false);
        UnityEngine.Object.DestroyObject(tm.gameObject);
    }
}
