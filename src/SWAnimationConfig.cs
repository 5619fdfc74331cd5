/*
 * Holds animation name lists set in the inspector and turns them into a lookup from Animator name
 * hash to a bit mask of ESWAnimationLayer values, so other code can ask whether a state belongs to
 * a layer. One instance is found by object name on first use, renamed and kept across scene loads,
 * and later copies carrying the original name are destroyed. It also builds random talk animation
 * sequences and swaps the animator avatar between a normal and a high-heel version.
 */
using System.Collections.Generic;
using UnityEngine;

public class SWAnimationConfig : SWBaseMononBehaviour {
    
    public Avatar normalAvatar;
    public Avatar highAvatar;

    public string[] defaultAnimations;
    public string[] headAdaptAnimations;
    public string[] mutexAnimations;
    public string[] talkAnimations;
    public string[] handsAnimations;
    public string[] sayAnimations;

    bool initConfig;
    /// <summary>
    /// Key is Animator.StringToHash of a name; the value has bit (1 &lt;&lt; layer) set for each
    /// list containing it.
    /// </summary>
    IDictionary<int, int> configDic;

    static SWAnimationConfig instance;
    public static SWAnimationConfig GetInstance() {
        if (instance == null) {
            GameObject instanceObj = GameObject.Find("SWAnimationConfig");
            if (instanceObj != null) {
                // After renaming, Find no longer matches this object, so Awake in a copy loaded
                // later destroys that copy.
                instanceObj.name = "SWAnimationConfigSingleton";
                GameObject.DontDestroyOnLoad(instanceObj);
                instance = instanceObj.GetComponent<SWAnimationConfig>();
                instance.InitConfig();
            }
        }
        // Null when no object named SWAnimationConfig has been found.
        return instance;
    }

    void Awake() {
        // Runs only after a singleton exists, so the first copy in a scene survives.
        if (instance != null && GameObject.Find("SWAnimationConfig") != null) {
            GameObject.Destroy(GameObject.Find("SWAnimationConfig"));
        }
    }

    void InitConfig() {
        if (!initConfig) {
            initConfig = true;
        }

        configDic = new Dictionary<int, int>();

        // A name listed for several layers gets several bits, e.g. layers 1 and 3 give 0b1010 =
        // 10.
        ConfigAnimationArrayWithLayer(defaultAnimations, (int)ESWAnimationLayer.Default);
        ConfigAnimationArrayWithLayer(headAdaptAnimations, (int)ESWAnimationLayer.HeadAdapt);
        ConfigAnimationArrayWithLayer(mutexAnimations, (int)ESWAnimationLayer.Mutex);
        ConfigAnimationArrayWithLayer(talkAnimations, (int)ESWAnimationLayer.Talk);
        ConfigAnimationArrayWithLayer(sayAnimations, (int)ESWAnimationLayer.Say);
    }

    void ConfigAnimationArrayWithLayer(string[] arr, int layer) {
        // A null array throws NullReferenceException; an empty one adds nothing.
        for (int i = 0; i < arr.Length; i++) {
            int hash = Animator.StringToHash(arr[i]);
            if (configDic.ContainsKey(hash)) {
                configDic[hash] = (configDic[hash] | (1 << layer));
            } else {
                configDic[hash] = (1 << layer);
            }
        }
    }

    bool IsLayer(int nameHash, int layer) {
        // Unknown hashes answer false for every layer.
        if (configDic.ContainsKey(nameHash) && (configDic[nameHash] & (1 << layer)) != 0) {
            return true;
        }
        return false;
    }

    public static bool IsLayer(int nameHash, ESWAnimationLayer layer) {
        return GetInstance().IsLayer(nameHash, (int)layer);
    }

    public static string[] GetTalkSequence() {
        int len = 6; //固定长度，兼容数据表格处理
        string[] result = new string[len];

        // The integer Random.Range excludes its max, so 1 or 2 leading slots hold
        // talkAnimations[0].
        int talkCount = Random.Range(1, 3);
        for (int i = 0; i < talkCount; i++) {
            result[i] = GetInstance().talkAnimations[0];
        }
        // Example with 4 talk animations and talkCount 2: [t0, t0, t2, t1, t2, t0]; with only 2
        // entries the middle slots all hold t1. Needs at least two entries.
        int lastPick = -1;
        int pick = -1;
        for (int i = talkCount; i < (len - 1); i++) {
            // Only blocks repeating the previous pick, unless index 1 is the only one to pick.
            // Repeats that are not adjacent are allowed.
            while (pick == lastPick && (pick < 0 || GetInstance().talkAnimations.Length > 2)) {
                pick = Random.Range(1, GetInstance().talkAnimations.Length);
            }
            result[i] = GetInstance().talkAnimations[pick];
            lastPick = pick;
        }
        // The sequence always ends on talkAnimations[0].
        result[len - 1] = GetInstance().talkAnimations[0];

        return result;
    }

    //与服装挂钩
    public static void SetNormalAvatar(GameObject obj) {
        // Without a config object in the scene, this does nothing.
        if (obj == null || GetInstance() == null) {
            return;
        }       

        Animator anim = obj.GetComponent<Animator>();
        if (anim != null) {
            anim.avatar = GetInstance().normalAvatar;
        }
    }

    //与服装挂钩
    public static void SetHighHeelAvatar(GameObject obj) {
        // Same guard as SetNormalAvatar, but assigns highAvatar.
        if (obj == null || GetInstance() == null) {
            return;
        }
        Animator anim = obj.GetComponent<Animator>();
        if (anim != null) {
            anim.avatar = GetInstance().highAvatar;
        }
    }
    
}
