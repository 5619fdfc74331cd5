/*
 * Static helpers shared across the app. They format durations, relative dates and call-record
 * labels as Chinese UI text, and truncate names by display width. They convert a Matrix4x4 into a
 * Unity rotation and position with the Z axis flipped, and map interaction types to durations,
 * partner actions and offsets. They cache per-member settings in PlayerPrefs under a key prefix
 * plus uuid. Other helpers cover layers, raycasts, camera directions and animator controllers. The
 * methods keep no state apart from the read-only weekday table.
 */
using System;
using UnityEngine;

public class SWUtility
{
    //名字截断类型
    public enum NameFiltType
    {
        None = 0,
        FriendARName = 1,
        UpVoteListName,
        FriendListName,
        TalkMemberName
    }

    /// <summary>
    /// Indexed by DayOfWeek, where Sunday is 0.
    /// </summary>
    static string[] weekDayNameArray = new string[7] { "星期日", "星期一", "星期二", "星期三", "星期四", "星期五", "星期六"};
	//根据秒数返回时长字符串
    public static string GetDuringStringBySeconds(uint sec)
    {
        uint hour = sec / 3600;
        sec = sec % 3600;
        uint minute = sec / 60;
        sec = sec % 60;

        if (hour > 0)
        {
            return string.Format("{0}:{1:D2}:{2:D2}", hour, minute, sec);
        }
        else
        {
            return string.Format("{0:D2}:{1:D2}", minute, sec);
        }
    }

    //根据类型返回长度限定
    private static int getLimistByType(NameFiltType type)
    {
        if (type == NameFiltType.FriendARName) { return 28; }
        else if (type == NameFiltType.UpVoteListName) { return 8; }
        else if (type == NameFiltType.FriendListName) { return 18; }
        else if (type == NameFiltType.TalkMemberName) { return 18; }
        return 0;
    }
	//根据type截断过长的名字，返回一个string
    public static string NameFilter(string Text, NameFiltType type)
    {
        // None returns the input unchanged, even a null one, before the empty check below.
        if (type == NameFiltType.None)
        { 
            return Text;
        }

        int limit = getLimistByType(type);
        int chCount = 0;
        string tempStr = string.Empty;

        if (Text == null || Text.Length <= 0)
        {
			return "未命名";
        }

        for (int i = 0; i < Text.Length; ++i)
        {
            // Whatever Encoding.Default is on the running platform decides which characters count
            // as wide.
            byte[] byteArray = System.Text.Encoding.Default.GetBytes(Text.Substring(i, 1));

            if (byteArray.Length > 1)
            {
                chCount += 2;
            }
            else
            {
                chCount += 1;
            }

            if (chCount >= limit)
            {
                tempStr += "...";

                return tempStr;
            }

            tempStr += Text.Substring(i, 1);
        }

        return tempStr;

    }
	//根据传入的秒，返回相对于当前时间的日期描述
    public static string GetDateStringBySecondsSince1970(int sec)
    {
        if (sec == 0)
        {
            return string.Empty;
        }

        // Base is the epoch plus eight hours, and it is compared with local DateTime.Now.
        DateTime tarTime = new DateTime(1970, 1, 1, 8, 0, 0);
        tarTime = tarTime.AddSeconds(sec);
        DateTime nowTime = DateTime.Now;

        TimeSpan span = nowTime.Subtract(tarTime);
        // Days truncates toward zero, so a time less than a day ahead gives 0 here; its Hours and
        // Minutes are then negative and it returns "刚刚".
        int dayDif = span.Days;

        if (dayDif < 0)
        {
            return tarTime.ToString("MM月dd日");
        }

        if (dayDif < 1)
        {
            //没有超过1天
            if (span.Hours < 1)
            {
                if (span.Minutes < 1)
                {
                    return "刚刚";
                }

                return span.Minutes + "分钟前";
            }

            // hour only picks the format. Examples: 15:05 becomes "下午3:05", 22:30 becomes
            // "下午10:30", and 00:30 becomes "上午12:30" because "h" is a 12-hour clock.
            int hour = tarTime.Hour;
            string originString = string.Empty;

            if (hour < 12)
            {
                originString = "上午";
            }
            else if (hour < 24)
            {
                originString = "下午";

                if (hour > 12)
                {
                    hour -= 12;
                }
            }

            if (hour < 10)
            {
                return originString + tarTime.ToString("h:mm");
            }
            else
            {
                return originString + tarTime.ToString("hh:mm");
            }
        }

        // Counts whole 24-hour spans rather than calendar days, so 30 hours ago is "昨天" even if
        // two midnights passed.
        if (dayDif == 1)
        {
            return "昨天";
        }

        if (dayDif > 1 && dayDif <= 7)
        {
            int dayIdx = (int)tarTime.DayOfWeek;
            return weekDayNameArray[dayIdx];
        }

        return tarTime.ToString("MM月dd日");
    }

    //根据记录类型返回通话记录类型
    public static string GetRecordStringByType(SWAppCallRecordType2Unity recordType)
    {
        // Values outside the listed cases return an empty string.
        switch (recordType)
        {
            case SWAppCallRecordType2Unity.None: return string.Empty;
            case SWAppCallRecordType2Unity.Connected: return "接通"; 
            case SWAppCallRecordType2Unity.MissCall: return "未接"; 
            case SWAppCallRecordType2Unity.UnConnected: return "未接通"; 
        }

        return string.Empty;
    }

	//判断贴图数据地址是否可用
    public static bool IsLegalTexturePath(string path)
    {
        // Only length is checked: any string longer than 10 characters passes.
        if (string.IsNullOrEmpty(path) || path.Length <= 10)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 成员模型名称，prefab名称
    /// </summary>
    public static string ModelNameToPrefabName(string modelName)
    {
        // Any other name, including null, maps to the boy prefab.
        if (modelName == "boy0")
        {
            return "boy_walk";
        }
        else if (modelName == "girl0")
        {
            return "girl_walk";
        }
		else {
			return "boy_walk";
		}
    }

    public static void ChangeTransformFromMatrix4x4(Transform transform, Matrix4x4 matrix)
    {
        // Both are world-space assignments; the rotation is set before the position.
        transform.rotation = SWUtility.GetRotation(matrix);
        transform.position = SWUtility.GetPosition(matrix);
    }

    /// <summary>
    /// Trace-based matrix-to-quaternion conversion; it needs 1 + m00 + m11 + m22 &gt; 0, or Sqrt
    /// yields NaN. Negating z and w mirrors across Z to match GetPosition. Identity gives
    /// (0,0,-0,-1), the same rotation as identity.
    /// </summary>
    public static Quaternion GetRotation(Matrix4x4 matrix)
    {
        float w = Mathf.Sqrt(1.0f + matrix.m00 + matrix.m11 + matrix.m22) / 2.0f;
        float w4 = 4 * w;
        float x = (matrix.m21 - matrix.m12) / w4;
        float y = (matrix.m02 - matrix.m20) / w4;
        float z = (matrix.m10 - matrix.m01) / w4;

        return new Quaternion(x, y, -z, -w);
    }

    public static Vector3 GetPosition(Matrix4x4 matrix)
    {
        // Translation column of the matrix, with z negated to match the rotation mirroring.
        float x = matrix.m03;
        float y = matrix.m13;
        float z = matrix.m23;

        return new Vector3(x, y, -z);
    }

    /// <summary>
    /// Each scale value is the length of a matrix column, the scaled axis that column holds.
    /// </summary>
    public static Vector3 GetScale(Matrix4x4 m)
    {
        // Lengths are never negative, so a mirrored axis still yields a positive scale.
        float scaleX = Mathf.Sqrt(m.m00 * m.m00 + m.m10 * m.m10 + m.m20 * m.m20);
        float scaleY = Mathf.Sqrt(m.m01 * m.m01 + m.m11 * m.m11 + m.m21 * m.m21);
        float scaleZ = Mathf.Sqrt(m.m02 * m.m02 + m.m12 * m.m12 + m.m22 * m.m22);

        return new Vector3(scaleX, scaleY, scaleZ);
    }

    //特殊互动动作的播放时间
    public static float GetInteractionTime(int interactionType)
    {
        // Embrace lasts 4 s, high five 2.5 s, and every other type 3.6 s.
        switch ((ESWMemberInteractionType)interactionType)
        {
            case ESWMemberInteractionType.E_Embrace:
                return 4;
            case ESWMemberInteractionType.E_HighFive:
                return 2.5f;
            default:
                return 3.6f;
        }
    }

    //获得成员发起互动时，其余成员应该做的动作
    public static ESWMemberInteractionType GetOtherInteraction(int interactionType)
    {
        // Embrace and EmbraceOther swap with each other; every other type, including HighFive,
        // maps to HighFive.
        switch ((ESWMemberInteractionType)interactionType)
        {
            case ESWMemberInteractionType.E_Embrace:
                return ESWMemberInteractionType.E_EmbraceOther;
            case ESWMemberInteractionType.E_EmbraceOther:
                return ESWMemberInteractionType.E_Embrace;
            case ESWMemberInteractionType.E_HighFive:
                return ESWMemberInteractionType.E_HighFive;
            default:
                return ESWMemberInteractionType.E_HighFive;
        }
    }
    //获得成员发起互动时，相对于原站位，偏移的位置
    //当前采用是的共同手机运行模式，所以给成员偏移是根据手机坐标系判断的
    public static Vector3 GetInteractionDeltaVector3(int interactionType)
    {
        // Offsets are along Z only: 1.1 for both embrace roles, 1.45 for a high five, 2.2
        // otherwise.
        switch ((ESWMemberInteractionType)interactionType)
        {
            case ESWMemberInteractionType.E_Embrace:
                return new Vector3(0, 0, 1.1f);
            case ESWMemberInteractionType.E_EmbraceOther:
                return new Vector3(0, 0, 1.1f);
            case ESWMemberInteractionType.E_HighFive:
                return new Vector3(0, 0, 1.45f);
            default:
                return new Vector3(0, 0, 2.2f);
        }
    }

    public static bool IsMutexInteraction(ESWMemberInteractionType iType)
    {
        return iType == ESWMemberInteractionType.E_Embrace || iType == ESWMemberInteractionType.E_EmbraceOther;
    }

    public static bool IsMutexEmotion(ESWMemberEmotionType eType)
    {
        // Always false for every emotion type.
        return false;
    }

    public static void ChangeLayer(GameObject go, int layer, bool allChildren = true)
    {
        // Sets the parent before recursing, depth first, into every descendant.
        go.layer = layer;

        if (allChildren)
        {
            for (int i = 0; i < go.transform.childCount; ++i)
            {
                Transform t = go.transform.GetChild(i);
                ChangeLayer(t.gameObject, layer, true);
            }
        }
    }

	//根据屏幕坐标射线检测，返回手指所点中的成员
    public static TalkMember FingerOnMember(Vector3 screenPos, string layerName)
    {
        // Only the first object hit is examined, so any object in front of a member hides it. The
        // hit must be on the named layer and tagged "Player".
        Ray ray = WXCCameraManager.getCurrentCamera().ScreenPointToRay(screenPos);
        RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
        {
			if (hit.transform.gameObject.layer == LayerMask.NameToLayer(layerName) && hit.transform.tag == "Player")
            {
				return hit.transform.GetComponent<TalkMember>();
            }
        }
        return null;
    }

    public static void CopyTransform(Transform des, Transform frm)
    {
        // Parent is assigned first so the local values that follow are relative to the same parent
        // as frm.
        des.parent = frm.parent;
        des.localPosition = frm.localPosition;
        des.localScale = frm.localScale;
        des.localRotation = frm.localRotation;
    }

    public static void CacheMemberConfigInfo(TalkMember tmInput)
    {
        // Keys are a prefix plus the uuid, so they line up with the GetMember...FromCache readers
        // that use the same prefix.
        CacheInfoNotNull("modelName" + tmInput.memberUuid, tmInput.modelName);
        CacheInfoNotNull("faceUrl" + tmInput.memberUuid, tmInput.textureUrl);
        CacheInfoNotNull("bodyColorParamJson" + tmInput.memberUuid, tmInput.bodyColorParamJson);
        CacheInfoNotNull("faceJson" + tmInput.memberUuid, tmInput.faceJsonString);
    }

    private static void CacheInfoNotNull(string key, string value)
    {
        // Empty values are skipped, so a previously cached value for that key is kept.
        if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(key))
        {
            PlayerPrefs.SetString(key, value);
            // Writes to disk on every stored field.
            PlayerPrefs.Save();
        }
    }

    public static string GetMemberModelNameFromCache(int uuid)
    {
        // Returns an empty string when nothing was cached for that uuid.
        return PlayerPrefs.GetString("modelName" + uuid, string.Empty);
    }

    public static string GetMemberfaceUrlFromCache(int uuid)
    {
        return PlayerPrefs.GetString("faceUrl" + uuid, string.Empty);
    }

    public static string GetMemberBodyUrlFromCache(int uuid)
    {
        return PlayerPrefs.GetString("bodyUrl" + uuid, string.Empty);
    }

    public static string GetMemberfaceJsonFromCache(int uuid)
    {
        return PlayerPrefs.GetString("faceJson" + uuid, string.Empty);
    }

    public static string GetMemberEquipJsonFromCache(int uuid)
    {
        return PlayerPrefs.GetString("equipInfo" + uuid, string.Empty);
    }

    public static Transform FindCanvasWithName(string name)
    {
        GameObject canvasGo = GameObject.Find("RootCanvas");
        // Looks only at direct children of the object named "RootCanvas".
        return canvasGo.transform.FindChild(name);
    }

    /// <summary>
    /// Quarter circle of radius r, sampled at count points from angle 90° to 0°, shifted so it ends
    /// at the origin. Example r 2, count 3: (-2,0,2), (-0.586,0,1.414), (0,0,0). count must be at
    /// least 2.
    /// </summary>
    public static Vector3[] Gethalf4CirclePath(float r, int count)
    {
        Vector3[] path = new Vector3[count];
        float dis = Mathf.PI / 2 / (count - 1);
        float beginAngle = Mathf.PI / 2;
        for (int i = 0; i < count; i++)
        {
            float angle = beginAngle - i * dis;
            path[i] = new Vector3(r * Mathf.Cos(angle) - r, 0, r * Mathf.Sin(angle));
        }
        return path;
    }

    public static Vector3 GetRightDirInWorld(Camera cam)
    {
        // Projects two screen points 5 units deep and levels their heights, so the result is the
        // screen's rightward direction, flattened to horizontal.
        Vector3 camForwardPos = cam.ScreenToWorldPoint(new Vector3(0, 0, 5));
        Vector3 camRightPos = cam.ScreenToWorldPoint(new Vector3(5, 0, 5));
        camForwardPos.y = camRightPos.y;
        return (camRightPos - camForwardPos).normalized;
    }

    public static Vector3 GetForwardDirInWorld(Camera cam)
    {
        Vector3 camForwardPos = cam.ScreenToWorldPoint(new Vector3(0, 0, 5));
        Vector3 camUpPos = cam.ScreenToWorldPoint(new Vector3(0, 5, 5));
        // Levelling the two points keeps only the horizontal change, giving the direction
        // screen-up points to along the ground.
        camForwardPos.y = camUpPos.y;
        return (camUpPos - camForwardPos).normalized;
    }

    public static RuntimeAnimatorController GetAnimatorController(string name)
    {
        // Loads from the Resources folder "AnimatorController"; Resources.Load returns null if the
        // asset is missing.
        return Resources.Load<RuntimeAnimatorController>("AnimatorController/"+name);
    }



    public static RuntimeAnimatorController GetTalkAnimationController()
    {
        return GetAnimatorController("TalkRoomImmediateController");
    }

    public static RuntimeAnimatorController GetStandAnimationController()
    {
        return GetAnimatorController("StandAnimationController");
    }

    /// <summary>
    /// Wraps into (-180, 180]. Example: 370 becomes 10, and -180 becomes 180.
    /// </summary>
    public static float ClampAngleToNearZero(float angle)
    {
        while (angle > 180)
        {
            angle -= 360f;
        }
        while (angle <= -180)
        {
            angle += 360f;
        }
        return angle;
    }

    public static bool CheckIfIsPM(TalkMember tm)
    {
        // Matches one fixed uuid and changes the member in place: the name only when memberType is
        // 0, the model always.
        if (tm != null && tm.memberUuid == 16113)
        {
            if (tm.memberType == 0)
            {
                tm.memberName = "小微";
            }
            tm.modelName = "girl0";
            return true;
        }
        return false;
    }


    public static bool CheckAPointInACamera(Camera cam, Vector3 p)
    {
        // Checks only depth against the clip planes; x and y are ignored, so a point off to the
        // side still counts as inside.
        Vector3 v3 = cam.WorldToViewportPoint(p);
        if (v3.z < cam.nearClipPlane || v3.z > cam.farClipPlane)
        {
            return false;
        }
        return true;
    }

    public static void EnableHairDynamic(GameObject girlObj,bool enable)
    {
        if(girlObj == null)
        {
            return;
        }
        // GetComponents returns an empty array when none exist, so the loop then does nothing.
        DynamicBone[] dbArray = girlObj.GetComponents<DynamicBone>();
        if(dbArray == null)
        {
            return;
        }
        for(int i=0;i<dbArray.Length;++i)
        {
            DynamicBone db = dbArray[i];
            // Transforms are reset before the component is switched on or off.
            db.InitTransforms();
            db.enabled = enable;
        }
    }


    public static void InitAnimation(GameObject obj)
    {
        if(obj == null)
        {
            return;
        }
        Animator anim = obj.GetComponent<Animator>();
        if(anim != null)
        {
            // Restarts state "Default" on layer 0 from normalized time 0.
            anim.Play("Default", 0, 0);
        }
    }
}
