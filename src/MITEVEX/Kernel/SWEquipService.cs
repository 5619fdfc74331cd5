/*
 * Keeps a cloud dress-up catalog that it fetches from the native side, and offers static helpers
 * that convert SWEquipInfo between protobuf/Base64, JSON and dictionary forms and build bundle
 * file paths. initDressUpList or GetDressUpList sends an RPC, unpacks the reply in two protobuf
 * stages and, when the list's version is newer than the stored one, calls initEquipDicCache. That
 * method rebuilds every lookup table from the list, checks each bundle for the running platform
 * against its MD5 on disk, and records a download state per zip name. The instance lookups and the
 * SetEquip* state setters all read or write those tables, so they need a successful rebuild first.
 * The rebuild and the setters lock on the service object, so state changes cannot interleave with
 * a rebuild.
 */
using ProtoBuf;
using Assets.Common.Ultilities;
using System;
using System.Collections.Generic;
using EldeBex;
using UnityEngine;
using Object = System.Object;
using MITEVEX.Common;
using System.IO;
using System.Text;
using SimpleJSON;
using MITEVEX.App.UIAdapter;
using System.Linq;


namespace MITEVEX.Kernel
{
    /// <summary>
    /// The instance state is the set of lookup tables keyed by zip name or item id. The static
    /// members need none of it and can be called before the catalog is loaded.
    /// </summary>
    public class SWEquipService : SWBaseService
    {
        /// <summary>
        /// equipmentSheetJsonDic stores the ordered list of slot keys under this key.
        /// </summary>
        public  const string EQTYPE_KEY = "eqType";
        /// <summary>
        /// The six slot keys below name the fields in the JSON and dictionary forms of SWEquipInfo.
        /// equipmentSheetJsonDic pairs each key with an item list by position, so their order
        /// matters there.
        /// </summary>
        private const string EQTYPE_HAIR = "hairs";
        private const string EQTYPE_SUIT = "suit";
        private const string EQTYPE_TOPS = "coats";
        private const string EQTYPE_BOTTOMS = "pants";
        private const string EQTYPE_SHOES = "shoes";
        private const string EQTYPE_HAIRCOLOR = "haircolor";

        public static float K_SURPPORT_VERSION = 1.0f;

        /// <summary>
        /// A third "_" segment with this value marks a girl0 special suit such as
        /// "girl0_coat-0_NA". isSpecialSuit and getSpecialSuitCoatName test for it.
        /// </summary>
        private const string UNWARE_ID = "NA";

        /// <summary>
        /// Download state per zip name, held in equipCacheDic. Unknown is also returned for names
        /// that have no entry.
        /// </summary>
        public enum SWDressDownState
        {
            Unknown = 0,
            NotDownload = 1,
            Downloading = 2,
            Downloaded = 3,
        }
        /// <summary>
        /// Zip name to download state. Entries are created only by initEquipDicCache; the SetEquip*
        /// methods change existing entries and never add new ones.
        /// </summary>
        private Dictionary<String, SWDressDownState> equipCacheDic;
        /// <summary>
        /// Part id to the zip name of the suit that contains it. When an id appears in several
        /// suits, the first suit registered keeps the entry.
        /// </summary>
        private Dictionary<String, String> equipSuitMapDic;
        /// <summary>
        /// Zip name to its dress-up info. The url, MD5, id and suit lookups all start from this
        /// table.
        /// </summary>
        private Dictionary<String, SWCloud3DDressUpInfo> equipZipInfoDic;
        /// <summary>
        /// Dress-up types by decoded type name, one table per sex. A type whose name repeats within
        /// the same sex is skipped.
        /// </summary>
        private Dictionary<String, SWCloud3DDressUpType> equipTypeDicMale;
        private Dictionary<String, SWCloud3DDressUpType> equipTypeDicFemale;
        /// <summary>
        /// Single-item id to its zip name. The first registration of an id wins.
        /// </summary>
        private Dictionary<String, String> equipIdNameMapDic;
        /// <summary>
        /// Body mask per zip name, plus an extra key "girl0_&lt;coat&gt;" for each special suit. A
        /// later info with the same key overwrites the earlier value.
        /// </summary>
        private Dictionary<String, UInt32> equipBodyMaskDic;
        /// <summary>
        /// The list that last caused a rebuild. GetDressUpList returns it when the incoming version
        /// is not newer.
        /// </summary>
        private SWCloud3DDressUpList dressUpListCache;
        /// <summary>
        /// -1 means nothing has been built yet, so any list version above -1 triggers a rebuild.
        /// </summary>
        private long version = -1;
        /// <summary>
        /// Names recorded by addPreDressInfoListAux. Each rebuild empties it.
        /// </summary>
        private List<String> equipPreList;
        /// <summary>
        /// Set once initDressUpList succeeds; after that it answers true without calling the native
        /// side.
        /// </summary>
        private bool hasInit = false;
        /// <summary>
        /// Prevents a second rebuild from starting while one is in progress. GetDressUpList clears
        /// it when a rebuild throws.
        /// </summary>
        private bool isIniting = false;

        /// <summary>
        /// Returns a JSONClass that holds the six slot keys, each set to the field passed through
        /// NoneNullString. A null equipInfo gives an empty JSONClass, never null.
        /// </summary>
        public static SimpleJSON.JSONNode GetEquipInfoJsNode(SWEquipInfo equipInfo)
        {
            JSONClass js = new JSONClass();
            if (equipInfo != null)
            {
                js[EQTYPE_HAIR] = new JSONData(equipInfo.hairId.NoneNullString());
                js[EQTYPE_SUIT] = new JSONData(equipInfo.suitId.NoneNullString());
                js[EQTYPE_TOPS] = new JSONData(equipInfo.topsId.NoneNullString());
                js[EQTYPE_BOTTOMS] = new JSONData(equipInfo.bottomsId.NoneNullString());
                js[EQTYPE_SHOES] = new JSONData(equipInfo.shoesId.NoneNullString());
                js[EQTYPE_HAIRCOLOR] = new JSONData(equipInfo.haircolorId.NoneNullString());
            }

            return js;
        }

        /// <summary>
        /// Decodes the Base64 text, then deserializes the bytes as protobuf. Empty input returns
        /// null, and malformed Base64 makes Convert.FromBase64String throw FormatException. This is
        /// the inverse of base64StringFromPBEquipInfo.
        /// </summary>
        public static SWEquipInfo pbEquipInfoFromBase64String(String str)
        {
            if (str.IsEmpty())
            {
                return null;
            }
            byte[] data = Convert.FromBase64String(str);
            return SWProtoUtil.Deserialize<SWEquipInfo>(data);
        }

        /// <summary>
        /// Serializes to protobuf bytes and Base64-encodes them. A null equipInfo gives
        /// string.Empty rather than null.
        /// </summary>
        public static String base64StringFromPBEquipInfo(SWEquipInfo equipInfo)
        {
            if(equipInfo == null)
            {
                return string.Empty;
            }
            byte[] data = SWProtoUtil.Serialize(equipInfo);
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Serializes the object built by GetEquipInfoJsNode, so a null equipInfo yields the text
        /// of an empty JSON object.
        /// </summary>
        public static String GetEquipInfoJsonString(SWEquipInfo equipInfo)
        {
            JSONClass js = (JSONClass)GetEquipInfoJsNode(equipInfo);
            if (null == js)
            {
                return String.Empty;
            }

            return js.ToString();
        }

        //--------------转化部分------------

        public static Dictionary<String, Object> equipmentSheetJsonDic(bool isMale)
        {
            // Builds a fixed local equipment sheet for the male or female model. The dictionary
            // holds "modelID", the slot key list under EQTYPE_KEY, and one prefixed item list per
            // slot key.
            Dictionary<String, Object> dic = new Dictionary<String, Object>();
            String modelID = isMale ? "boy0" : "girl0";
            //为了兼容女孩旧版本
            if (modelID.IsEmpty())
            {
                modelID = "boy0";
            }
            //所有装备的key固定就是这几种类型
            List<String> keys = new List<String>(new String[]{
                EQTYPE_HAIR,EQTYPE_SUIT,EQTYPE_TOPS,
                EQTYPE_BOTTOMS,EQTYPE_SHOES,EQTYPE_HAIRCOLOR
            });
            //添加前缀来对应ModalID
            List<String>[] list = new List<String>[keys.Count];
            // index walks the slots in the same order as keys, so each branch must assign exactly
            // six lists; list[i] is later stored under keys[i].
            int index = 0;

            if (modelID.Equals("boy0"))
            {
                list[index++] = new List<String>(new String[] { "hair-0", "hair-1", "hair-2" });
                list[index++] = new List<String>(new String[] { });
                list[index++] = new List<String>(new String[] { "coat-0", "coat-1", "coat-2", "coat-3", "coat-4", "coat-5", "coat-6" });
                list[index++] = new List<String>(new String[] { "pants-0", "pants-1", "pants-2", "pants-3" });
                list[index++] = new List<String>(new String[] { "shoes-0", "shoes-1", "shoes-2" });
                list[index++] = new List<String>();
            }
            else
            {
                // The female suit entries carry the "_NA" segment. After prefixing, "coat-0_NA"
                // becomes "girl0_coat-0_NA", the form isSpecialSuit recognises.
                list[index++] = new List<String>(new String[] { "hair-0", "hair-1", "hair-2" });
                list[index++] = new List<String>(new String[] { "coat-0_NA", "coat-1_NA", "coat-2_NA"});
                list[index++] = new List<String>(new String[] { "coat-0", "coat-1", "coat-3", "coat-4" });
                list[index++] = new List<String>(new String[] { "pants-3", "pants-4" });
                list[index++] = new List<String>(new String[] { "shoes-0", "shoes-1", "shoes-2" });
                list[index++] = new List<String>();
            }

            dic.Add("modelID", modelID);
            dic.Add(EQTYPE_KEY, keys);
            // Each list is rewritten in place before it is stored. For example, a male "coat-3" is
            // stored under "coats" as "boy0_coat-3".
            for (int i = 0; i < list.Length; ++i)
            {
                list[i] = p_addModelPrefixForEquipDetailArr(list[i],modelID);
                dic.Add(keys[i], list[i]);
            }
            return dic;
        }
        /** 为每个装备名添加前缀:模型ID+"_" */
        public static List<String> p_addModelPrefixForEquipDetailArr(List<String> arr,String modelID)
        {
            // Mutates arr and returns the same instance. For example, "pants-4" with modelID
            // "girl0" becomes "girl0_pants-4".
            for (int i = 0; i < arr.Count; ++i)
            {
                arr[i] = String.Format("{0}_{1}", modelID, arr[i]);
            }
            return arr;
        }

        //转换成pb中的数据
        public static SWEquipInfo pbEquipInfoFromJsonDic(Dictionary<String, Object> jsonDic)
        {
            // A missing key throws KeyNotFoundException, and a value that is not a string throws
            // InvalidCastException.
            SWEquipInfo data = new SWEquipInfo();
            // The haircolor key is required as well, even though emptyPBEquipInfo and the default
            // builders leave that field unset.
            data.hairId = ((String)jsonDic[EQTYPE_HAIR]).NoneNullString();
            data.suitId = ((String)jsonDic[EQTYPE_SUIT]).NoneNullString();
            data.topsId = ((String)jsonDic[EQTYPE_TOPS]).NoneNullString();
            data.bottomsId = ((String)jsonDic[EQTYPE_BOTTOMS]).NoneNullString();
            data.shoesId = ((String)jsonDic[EQTYPE_SHOES]).NoneNullString();
            data.haircolorId = ((String)jsonDic[EQTYPE_HAIRCOLOR]).NoneNullString();
            return data;
        }

        //转换成Json 字典
        public static Dictionary<String, Object> jsonDicFromPBEquipInfo(SWEquipInfo equipInfo)
        {
            // Same six keys as GetEquipInfoJsNode. There is no null check, so equipInfo must be
            // non-null.
            Dictionary<String, Object> dic;
            dic = new Dictionary<string, object>
            {
                {EQTYPE_HAIR,equipInfo.hairId.NoneNullString() },
                {EQTYPE_SUIT,equipInfo.suitId.NoneNullString() },
                {EQTYPE_TOPS,equipInfo.topsId.NoneNullString() },
                {EQTYPE_BOTTOMS,equipInfo.bottomsId.NoneNullString() },
                {EQTYPE_SHOES,equipInfo.shoesId.NoneNullString() },
                {EQTYPE_HAIRCOLOR,equipInfo.haircolorId.NoneNullString() },
            };
            return dic;
        }

        //-----添加默认数据部分------

        //全部为空
        public static SWEquipInfo emptyPBEquipInfo()
        {
            // haircolorId is not assigned here, so it keeps SWEquipInfo's own default.
            SWEquipInfo data = new SWEquipInfo();
            data.hairId = string.Empty;
            data.suitId = string.Empty;
            data.topsId = string.Empty;
            data.bottomsId = string.Empty;
            data.shoesId = string.Empty;
            return data;
        }

        //男的默认是boy0的装备,女的默认为空
        public static SWEquipInfo defaultPBEquipInfoForMale()
        {
            // Fixed boy0 ids for the male default. haircolorId is left at its default.
            SWEquipInfo data = new SWEquipInfo();
            data.hairId = "boy0_hair0";
            data.suitId = "boy0_suit0";
            data.topsId = "boy0_coat0";
            data.bottomsId = "boy0_pants0";
            data.shoesId = "boy0_shoes0";
            return data;
        }

        public static SWEquipInfo defaultPBEquipInfoForFemale()
        {
            // Sets the same fields to the same values as emptyPBEquipInfo.
            SWEquipInfo data = new SWEquipInfo();
            data.hairId = string.Empty;
            data.suitId = string.Empty;
            data.topsId = string.Empty;
            data.bottomsId = string.Empty;
            data.shoesId = string.Empty;
            return data;
        }

        //----------------------
        public static string getEquipBundlePath()
        {
            // Bundles are stored under persistentDataPath/Raw, except on Android, where
            // SWLoadAssetBundle's download path is used. The directory is created if it is
            // missing. checkBundleAvailible and isExistEquipBundle both build bundle paths from
            // this result.
            string destFileDirPath = "Raw";
            string persiPath = Path.Combine(Application.persistentDataPath, destFileDirPath);
            if (Application.platform == RuntimePlatform.Android)
            {
                persiPath = SWLoadAssetBundle.GetAssetDownloadPath();
            }

            if (!Directory.Exists(persiPath))
            {
                Directory.CreateDirectory(persiPath);
            }
            return persiPath;
        }

        /// <summary>
        /// Returns a path under persistentDataPath/zipcache that does not exist yet. A counter is
        /// appended after the whole name: if "a.zip" exists, "a.zip0" is tried, then "a.zip1", and
        /// so on.
        /// </summary>
        public static string getWriteZipPath(string name)
        {
            string persistentDataPath = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "zipcache");
            if (!Directory.Exists(persistentDataPath))
            {
                Directory.CreateDirectory(persistentDataPath);
            }

            string writeZipPath = System.IO.Path.Combine(persistentDataPath, name);
            int index = 0;
            while (System.IO.File.Exists(writeZipPath))
            {
                writeZipPath = System.IO.Path.Combine(persistentDataPath, name + index);
                index++;
            }

            SWLogUtil.Debug("getWriteZipPath File  : " + writeZipPath);
            return writeZipPath;
        }
        /// <summary>
        /// Returns true only when the platform bundle file exists and its MD5 equals md5. An
        /// existing file with a mismatching hash is deleted, and the image cache entry for url is
        /// cleared, so a later download starts fresh. An empty name or md5 returns false without
        /// touching the disk.
        /// </summary>
        public static bool checkBundleAvailible(String name, String md5, String url)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(md5))
            {
                return false;
            }
            string fileName = getBundleName(name);
            string filePath = getEquipBundlePath();

            //检查包是否存在
            string writeZipPath = System.IO.Path.Combine(filePath, fileName);

            bool isExist = System.IO.File.Exists(writeZipPath);

            //检查包是否可用
            string md5b = SWCryptUtil.Md5File(writeZipPath);
            // When the file is absent the comparison result does not matter, because the return
            // value also requires isExist.
            bool isAvailible = md5b == md5;
            if (!isAvailible)
            {
                if (isExist)
                {
                    SWLogUtil.Info("checkBundleAvailible " + writeZipPath + " " + md5 + " " + md5b);
                    System.IO.File.Delete(writeZipPath);
                    SWServiceManager.getInstance().ImageCacheService.ClearCache(url);
                }
            }

            return isExist && isAvailible;
        }

        /// <summary>
        /// Checks only that the file exists; unlike checkBundleAvailible it does not verify the
        /// MD5.
        /// </summary>
        public static bool isExistEquipBundle(String name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            string fileName = getBundleName(name);
            string filePath = getEquipBundlePath();
            string writeZipPath = System.IO.Path.Combine(filePath, fileName);
            bool isExist = System.IO.File.Exists(writeZipPath);

            SWLogUtil.Info("isExistEquipBundle " + writeZipPath + " " + isExist.ToString());
            return isExist;
        }

        //---------------业务部分----------

        public void preDownloadEquip(String jsonStr)
        {
            // Does nothing unless cloud equipment is enabled. Reads five slot keys (haircolor is
            // not included) from the JSON. Every name that is neither marked Downloaded nor
            // present on disk is passed to the download manager with its platform URL.
            if (!SWDebugSettings.EquipUseCloud)
            {
                return;
            }
            SimpleJSON.JSONNode js = SimpleJSON.JSON.Parse(jsonStr);
            string hair = js[EQTYPE_HAIR].Value;
            string suit = js[EQTYPE_SUIT].Value;
            string tops = js[EQTYPE_TOPS].Value;
            string bottoms = js[EQTYPE_BOTTOMS].Value;
            string shoes = js[EQTYPE_SHOES].Value;

            List<String> list = new List<string>();
            list.Add(hair);
            list.Add(suit);
            list.Add(tops);
            list.Add(bottoms);
            list.Add(shoes);

            foreach (string name in list)
            {
                if (hasDownloadByCache(name) || isExistEquipBundle(name))
                {
                    continue;
                }
                // getUrlByName returns null for names missing from equipZipInfoDic or lacking a
                // zip for this platform, and those names are skipped.
                string url = getUrlByName(name);
                if (url != null)
                {
                    SWLogUtil.Info("preDownloadEquip " + url + " " + name);
                    SWDressDownMgr.GetInstance().TryDownload(url, name);
                }
            }
        }
        /// <summary>
        /// Downloading or NotDownload both count as not downloaded here. Only the in-memory state
        /// is consulted, not the disk.
        /// </summary>
        public bool hasDownloadByCache(String name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            return equipCacheDic.ContainsKey(name) && equipCacheDic[name] == SWDressDownState.Downloaded;
        }

        /// <summary>
        /// True only for names recorded through addPreDressInfoListAux since the last rebuild.
        /// </summary>
        public bool isPreDress(String name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }


            if (equipPreList.Contains(name))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unknown covers empty names and names with no entry, so it cannot tell them apart from a
        /// real Unknown state.
        /// </summary>
        public SWDressDownState getDressDownStateByCache(String name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return SWDressDownState.Unknown;
            }

            if (equipCacheDic.ContainsKey(name))
            {
                return equipCacheDic[name];
            }
            return SWDressDownState.Unknown;
        }


        public SWCloud3DDressUpList GetDressUpList()
        {
            // The native reply is wrapped twice: result.data holds an RPCMessageBytes, and its
            // paraData holds the protobuf dress-up list.
            EldeBex.PRCMessageResult result = SWNativeCaller.SendMsg(EldeBex.EmRpcCmd.Cmd_Equip_U2N_GetDressUpList, null);
            if (result == null)
            {
                SWLogUtil.Error("GetDressUpList null");
                return null;
            }
            RPCMessageBytes buffer = SWProtoUtil.Deserialize<RPCMessageBytes>(result.data);
            if (buffer == null)
            {
                SWLogUtil.Error("GetDressUpList bytes null");
                return null;
            }
            SWCloud3DDressUpList dressList = SWProtoUtil.Deserialize<SWCloud3DDressUpList>(buffer.paraData);
            if (dressList == null)
            {
                SWLogUtil.Error("GetDressUpList dressList null");
                SWDataAdapterUtil.AddClientValueReport(Em_RPC_WapID.SPECIAL_PAGE,
                    Em_RPC_ActionID.ARCloud3DDressUp,
                    Em_RPC_Cloud3DDress_KeyReportCode.Error_List_Null.ToString());
                return null;
            }
            else
            {
                // Rebuilds only on a strictly newer version. For example, with 5 stored, a reply
                // of 5 returns the cached list untouched, while a reply of 6 replaces it and
                // rebuilds.
                if (version < dressList.version)
                {
                    // Must be assigned before initEquipDicCache runs, because the rebuild reads
                    // its data from dressUpListCache, not from a parameter.
                    dressUpListCache = dressList;
                    SWLogUtil.Info("GetDressUpList rebuild " + version + " " + dressList.version);
                    try
                    {
                        initEquipDicCache();
                    }
                    catch (Exception e)
                    {
                        // The exception skipped the line that clears isIniting at the end of
                        // initEquipDicCache, so it is cleared here; otherwise later rebuilds would
                        // be refused.
                        isIniting = false;
                        // The tables are half built, so the next call rebuilds them.
                        version = -1;
                        SWLogUtil.Error("GetDressUpList exception " + e.ToString());
                        SWDataAdapterUtil.AddClientValueReport(Em_RPC_WapID.SPECIAL_PAGE,
                        Em_RPC_ActionID.ARCloud3DDressUp,
                        Em_RPC_Cloud3DDress_KeyReportCode.Error_List_BuildCacheFail.ToString());
                        return null;
                    }
                }
            }
            return dressUpListCache;
        }

        /// <summary>
        /// Succeeds once and then short-circuits. A failed attempt leaves hasInit false, so the
        /// next call asks the native side again.
        /// </summary>
        public bool initDressUpList()
        {
            if (hasInit)
            {
                return true;
            }
            SWCloud3DDressUpList list = GetDressUpList();
            if (list != null)
            {
                hasInit = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Logs the list version and type count at debug level.
        /// </summary>
        private void printEquipInfo(SWCloud3DDressUpList l)
        {
            string tag = string.Empty;
            tag += "version:" + l.version + " " + l.infolist.Count + "\n";
            tag += "****************************************\n";
            for (int i = 0; i < l.infolist.Count; i++)
            {
                SWCloud3DDressUpType t = l.infolist[i];
                String name = Encoding.Default.GetString(t.name);

                foreach (SWCloud3DDressUpInfo info in t.infolist)
                {
                    foreach (SWCloud3DDressUpZipInfo zipinfo in info.zipinfo)
                    {
                        string zipName = Encoding.Default.GetString(zipinfo.zipname);
                    }
                }
            }

            SWLogUtil.Debug(tag);
        }

        /// <summary>
        /// Replaces every lookup table with a fresh one and fills them from dressUpListCache. Only
        /// zips of the running platform are used. Each zip is registered under its decoded name
        /// with a download state taken from the on-disk MD5 check. Suit completion is then resolved
        /// from the bundles already present.
        /// </summary>
        private void initEquipDicCache()
        {
            if (!SWDebugSettings.EquipUseCloud)
            {
                return;
            }
            if (isIniting)
            {
                SWLogUtil.Warn("initEquipDicCache has initing ");
                return;
            }
            // The SetEquip* methods lock on the same object, so no state change lands in a table
            // that is being rebuilt.
            lock (this)
            {
                isIniting = true;
                equipCacheDic = new Dictionary<String, SWDressDownState>();
                equipSuitMapDic = new Dictionary<String, String>();
                equipTypeDicMale = new Dictionary<string, SWCloud3DDressUpType>();
                equipTypeDicFemale = new Dictionary<string, SWCloud3DDressUpType>();

                equipZipInfoDic = new Dictionary<string, SWCloud3DDressUpInfo>();
                equipIdNameMapDic = new Dictionary<String, String>();
                equipPreList = new List<string>();

                equipBodyMaskDic = new Dictionary<string, uint>();

                // Collects zip names whose bundles passed the MD5 check; suit resolution at the
                // end walks this list.
                List<String> mayExistList = new List<String>();
                List<String> mayExistListAux = new List<String>();
                //准备遍历数据
                SWCloud3DDressUpList priDressList = dressUpListCache;
                // The version is stored before the tables are filled; GetDressUpList clears it
                // when the rebuild throws, so the same list version is tried again.
                version = priDressList.version;
                foreach (SWCloud3DDressUpType infoType in priDressList.infolist)
                {
                    String name = Encoding.Default.GetString(infoType.name);
                    // Types whose sex is neither "male" nor "female" are not put in either type
                    // table, but their items are still registered below.
                    if (infoType.sex == "male")
                    {
                        if (equipTypeDicMale.ContainsKey(name))
                        {
                            SWLogUtil.Error("GetDressUpList equipTypeDicMale.ContainsKey same key " + name);
                            continue;
                        }
                        equipTypeDicMale.Add(name, infoType);
                    }
                    else if (infoType.sex == "female")
                    {
                        if (equipTypeDicFemale.ContainsKey(name))
                        {
                            SWLogUtil.Error("GetDressUpList equipTypeDicFemale.ContainsKey same key " + name);
                            continue;
                        }
                        equipTypeDicFemale.Add(name, infoType);
                    }
                    foreach (SWCloud3DDressUpInfo info in infoType.infolist)
                    {
                        String zipName = string.Empty;
                        foreach (SWCloud3DDressUpZipInfo zipinfo in info.zipinfo)
                        {
                            // ziptype 1 is the iOS bundle and 2 the Android bundle. Any other type
                            // is ignored, and on other platforms, such as the editor, no zip is
                            // registered at all.
                            if (zipinfo.ziptype == 1 || zipinfo.ziptype == 2)
                            {
                                if (zipinfo.ziptype == 1 && Application.platform != RuntimePlatform.IPhonePlayer)
                                {
                                    //不是iOS平台就不用下iOS的包
                                    continue;
                                }
                                if (zipinfo.ziptype == 2 && Application.platform != RuntimePlatform.Android)
                                {
                                    continue;
                                }

                                // checkEquipVersion accepts every version, so this filter passes
                                // all zips.
                                if (!checkEquipVersion((int)zipinfo.version))
                                {
                                    //版本不匹配
                                    continue;
                                }
                                zipName = Encoding.Default.GetString(zipinfo.zipname);

                                // Dictionary.Add throws on a repeated zip name, which aborts the
                                // whole rebuild; GetDressUpList then resets the version and
                                // returns null.
                                equipZipInfoDic.Add(zipName, info);
                                // This check can delete a stale bundle file, so building the
                                // catalog may change the disk.
                                if (SWEquipService.checkBundleAvailible(zipName, zipinfo.zipmd5, zipinfo.zipurl))
                                {
                                    string bundleName = getBundleName(zipName);
                                    SWLogUtil.Info("SWLoadAssetBundle.GetInstance ().LoadAssetBund " + bundleName);
                                    equipCacheDic.Add(zipName, SWDressDownState.Downloaded);
                                    mayExistList.Add(zipName);
                                    mayExistListAux.Add(bundleName);
                                }
                                else
                                {
                                    equipCacheDic.Add(zipName, SWDressDownState.NotDownload);
                                }


                                // An info with several ids is a suit, and each of its ids is
                                // mapped to the suit's zip name. Otherwise the first id maps to
                                // the item's own zip name; an empty idlist makes idlist[0] throw,
                                // which aborts the rebuild.
                                if (info.idlist.Count > 1)
                                {
                                    //这种情况就是注册服装套装
                                    SWLogUtil.Info("found suit" + info.idlist);
                                    foreach (string idName in info.idlist)
                                    {
                                        if (!string.IsNullOrEmpty(idName) && !equipSuitMapDic.ContainsKey(idName))
                                        {
                                            equipSuitMapDic.Add(idName, zipName);
                                        }
                                    }
                                }
                                else
                                {
                                    if (!equipIdNameMapDic.ContainsKey(info.idlist[0]))
                                    {
                                        equipIdNameMapDic.Add(info.idlist[0], zipName);
                                    }
                                }

                                //添加一个配置
                                String maskKey = getSpecialSuitCoatName(zipName);
                                if (isSpecialSuit(zipName))
                                {
                                    if (equipBodyMaskDic.ContainsKey(maskKey))
                                    {
                                        equipBodyMaskDic[maskKey] = info.bodymask;
                                    }
                                    else
                                    {
                                        equipBodyMaskDic.Add(maskKey, info.bodymask);
                                    }
                                }
                                maskKey = zipName;
                                if (equipBodyMaskDic.ContainsKey(maskKey))
                                {
                                    equipBodyMaskDic[maskKey] = info.bodymask;
                                }
                                else
                                {
                                    equipBodyMaskDic.Add(maskKey, info.bodymask);
                                }
                            }
                        }

                    }
                }

                // Runs after all tables are filled, because both paths look up ids and zip names
                // across the whole catalog. A verified single item may complete its suit, and a
                // verified suit marks each of its parts Downloaded. SetEquipFinish locks this
                // object again, which is allowed because Monitor locks are re-entrant.
                foreach (String name in mayExistList)
                {
                    if (!isSuitByName(name))
                    {
                        checkAndSetSuitHasFinish(name);
                    }
                    else
                    {
                        setSuitEquipFinish(name);
                    }
                }
                isIniting = false;
            }
        }

        /// <summary>
        /// Accepts every version; all callers treat the result as a filter.
        /// </summary>
        public bool checkEquipVersion(int version)
        {
            return true;
        }

        /// <summary>
        /// Walks the list and passes the infolist of the male type named "suits" to
        /// addPreDressInfoListSuitMan. Null types and types with empty names are logged and
        /// skipped.
        /// </summary>
        private void addPreDress(SWCloud3DDressUpList dressList)
        {
            if (dressList == null || dressList.infolist == null || dressList.infolist.Count == 0)
            {
                SWLogUtil.Error("addPreDress null");
                return;
            }
            foreach (SWCloud3DDressUpType dressType in dressList.infolist)
            {
                if (dressType == null)
                {
                    SWLogUtil.Error("dressType null");
                    continue;
                }

                String dressTypeName = Encoding.Default.GetString(dressType.name);
                if (string.IsNullOrEmpty(dressTypeName))
                {
                    SWLogUtil.Error("dressTypeName null");
                    continue;
                }

                if (dressTypeName == EQTYPE_SUIT && dressType.sex == "male")
                {
                    addPreDressInfoListSuitMan(dressType.infolist);
                }
            }
        }

        private void addPreDressInfoListSuitMan(List<SWCloud3DDressUpInfo> infoList)
        {
            // The two inserts go to index 0 and then 1, so the first name stays ahead of the
            // second in the list.
            addPreDressInfoListAux(infoList, "boy0_coat-1_pants-1", 0);
            addPreDressInfoListAux(infoList, "boy0_coat-2_pants-2", 1);
        }

        /// <summary>
        /// Records name in equipPreList when the tables exist. It then inserts at index a local
        /// info (localinfo = 1) whose only zip entry is name, with type 2 on Android and 1 on any
        /// other platform.
        /// </summary>
        private void addPreDressInfoListAux(List<SWCloud3DDressUpInfo> infoList, String name, int index)
        {
            if (infoList == null)
            {
                SWLogUtil.Error("infoList null");
            }

            //以本地为标准
            if (equipPreList != null)
            {
                equipPreList.Add(name);
            }

            SWCloud3DDressUpInfo info = new SWCloud3DDressUpInfo();
            info.localinfo = 1;
            List<SWCloud3DDressUpZipInfo> zipList = info.zipinfo;
            SWCloud3DDressUpZipInfo zip = new SWCloud3DDressUpZipInfo();
            zip.zipname = Encoding.Default.GetBytes(name);
            zip.ziptype = Application.platform == RuntimePlatform.Android ? 2u : 1u;
            zipList.Insert(0, zip);
            infoList.Insert(index, info);
        }

        /// <summary>
        /// Marks an existing entry Downloaded. Unknown names are only logged, and the call does
        /// nothing before the first rebuild. The two setters below follow the same rules for
        /// NotDownload and Downloading.
        /// </summary>
        public void SetEquipFinish(String name)
        {
            lock (this)
            {
                if (equipCacheDic == null)
                {
                    return;
                }

                if (equipCacheDic.ContainsKey(name))
                {
                    SWLogUtil.Info("SetEquipFinish suc " + name);
                    equipCacheDic[name] = SWDressDownState.Downloaded;
                }
                else
                {
                    SWLogUtil.Error("SetEquipFinish error " + name);
                }
            }
        }

        public void SetEquipNotDownload(String name)
        {
            lock (this)
            {
                if (equipCacheDic == null)
                {
                    return;
                }

                if (equipCacheDic.ContainsKey(name))
                {
                    SWLogUtil.Info("SetEquipNotDownload suc " + name);
                    equipCacheDic[name] = SWDressDownState.NotDownload;
                }
                else
                {
                    SWLogUtil.Error("SetEquipNotDownload error " + name);
                }
            }
        }

        public void SetEquipDownloading(String name)
        {
            lock (this)
            {
                if (equipCacheDic == null)
                {
                    return;
                }

                if (equipCacheDic.ContainsKey(name))
                {
                    SWLogUtil.Debug("SetEquipDownloading suc " + name);
                    equipCacheDic[name] = SWDressDownState.Downloading;
                }
                else
                {
                    SWLogUtil.Error("SetEquipDownloading error " + name);
                }
            }
        }



        /// <summary>
        /// For each part id of the suit, looks up the part's own zip name and marks it Downloaded.
        /// An id with no single-item entry leaves finalName empty, so SetEquipFinish just logs that
        /// name as unknown.
        /// </summary>
        public void setSuitEquipFinish(String name)
        {
            string[] names = getIdListFromSuit(name);
            foreach (string id in names)
            {
                if (string.IsNullOrEmpty(id))
                {
                    SWLogUtil.Error("setSuitEquipFinish but null " + name);
                }
                string finalName = string.Empty;
                if (equipIdNameMapDic.ContainsKey(id))
                {
                    finalName = equipIdNameMapDic[id];
                }
                else
                {
                    SWLogUtil.Error("setSuitEquipFinish but not id " + name);
                }
                SetEquipFinish(finalName);
            }
        }
        /// <summary>
        /// Maps a part id to the zip name of its suit, or null when the id belongs to no suit.
        /// </summary>
        public String getSuitNameById(String name)
        {
            if (!equipSuitMapDic.ContainsKey(name))
            {
                SWLogUtil.Error("checkSuitHasFinish not exist " + name);
                return null;
            }
            return equipSuitMapDic[name];
        }

        /// <summary>
        /// Returns the first id of the info registered under this zip name, or null when the name
        /// is unknown or the info has no ids.
        /// </summary>
        public String getIdByName(String name)
        {
            SWCloud3DDressUpInfo dressUpInfo = null;
            if (equipZipInfoDic.ContainsKey(name))
            {
                dressUpInfo = equipZipInfoDic[name];
            }
            else
            {
                return null;
            }


            if (dressUpInfo != null && dressUpInfo.idlist != null && dressUpInfo.idlist.Count >= 1)
            {
                return dressUpInfo.idlist[0];
            }

            return null;
        }

        /// <summary>
        /// Resolves zip name → id → suit zip name → part ids → each part's zip name → state. The
        /// suit is marked Downloaded only when every part is. For example, if the suit holds ids X
        /// and Y, and Y's zip is still Downloading, the method returns false and the suit keeps its
        /// state.
        /// </summary>
        public bool checkAndSetSuitHasFinish(String name)
        {
            String id = getIdByName(name);
            //通过id，匹配套装包
            String suitName = getSuitNameById(id);

            if (string.IsNullOrEmpty(suitName))
            {
                SWLogUtil.Error("checkSuitHasFinish suitName null " + name);
                return false;
            }

            //检查所有部件都下载完毕
            string[] names = getIdListFromSuit(suitName);
            foreach (string partId in names)
            {
                if (string.IsNullOrEmpty(partId))
                {
                    SWLogUtil.Error("checkSuitHasFinish but null " + name);
                    return false;
                }

                string finalName = string.Empty;
                if (equipIdNameMapDic.ContainsKey(partId))
                {
                    finalName = equipIdNameMapDic[partId];
                }
                else
                {
                    SWLogUtil.Error("checkSuitHasFinish but not id " + name);
                    return false;
                }
                // A part counts as finished only when its state is Downloaded; a part still
                // downloading blocks the suit.
                if (equipCacheDic.ContainsKey(finalName))
                {
                    if (equipCacheDic[finalName] != SWDressDownState.Downloaded)
                    {
                        SWLogUtil.Error("checkSuitHasFinish but not down " + finalName);
                        return false;
                    }
                }
                else
                {
                    SWLogUtil.Error("checkSuitHasFinish not has key " + name);
                    return false;
                }
            }
            SetEquipFinish(suitName);
            return true;

        }


        /// <summary>
        /// Returns the ids of the info registered under suitName, or null for an empty or unknown
        /// name.
        /// </summary>
        private string[] getIdListFromSuit(string suitName)
        {
            if (string.IsNullOrEmpty(suitName))
            {
                SWLogUtil.Error("getSingleNameFromSuit null " + suitName);
                return null;
            }

            if (!equipZipInfoDic.ContainsKey(suitName))
            {
                return null;
            }
            SWCloud3DDressUpInfo info = equipZipInfoDic[suitName];
            if (info != null)
            {
                return info.idlist.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Keeps each info that has at least one zip of the running platform's type, in the
        /// original order. The break adds an info only once even if it has several matching zips. A
        /// null input gives an empty list.
        /// </summary>
        public List<SWCloud3DDressUpInfo> filterDressUpInfoList(List<SWCloud3DDressUpInfo> l)
        {
            if (l == null)
            {
                return new List<SWCloud3DDressUpInfo>();
            }

            List<SWCloud3DDressUpInfo> ret = new List<SWCloud3DDressUpInfo>();
            foreach (SWCloud3DDressUpInfo info in l)
            {
                foreach (SWCloud3DDressUpZipInfo zipinfo in info.zipinfo)
                {
                    if (zipinfo.ziptype == 1 && Application.platform == RuntimePlatform.IPhonePlayer && checkEquipVersion((int)zipinfo.version))
                    {
                        ret.Add(info);
                        break;
                    }
                    if (zipinfo.ziptype == 2 && Application.platform == RuntimePlatform.Android && checkEquipVersion((int)zipinfo.version))
                    {
                        ret.Add(info);
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// A name with more than two "_" segments counts as a suit. "boy0_coat-1_pants-1" has three
        /// and is a suit; "boy0_coat-1" has two and is not. The special "girl0_coat-0_NA" form
        /// therefore also counts as a suit.
        /// </summary>
        public bool isSuitByName(String name)
        {
            if (string.IsNullOrEmpty(name))
            {
                SWLogUtil.Error("isSuitByName null");
                return false;
            }
            String[] ret = name.Split('_');
            if (ret.Count() > 2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Matches only a girl0 name whose third segment is UNWARE_ID, for example
        /// "girl0_coat-2_NA"; a boy0 name of the same shape is not special.
        /// </summary>
        public bool isSpecialSuit(String name)
        {
            String[] ret = name.Split('_');
            if (ret.Count() > 2 && ret[0] == "girl0" && ret[2] == SWEquipService.UNWARE_ID)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// For a special suit, returns its first two segments: "girl0_coat-2_NA" gives
        /// "girl0_coat-2". Any other name gives string.Empty; initEquipDicCache uses the value only
        /// after isSpecialSuit has matched.
        /// </summary>
        public String getSpecialSuitCoatName(String name)
        {
            String[] ret = name.Split('_');
            if (ret.Count() > 2 && ret[0] == "girl0" && ret[2] == SWEquipService.UNWARE_ID)
            {
                return (ret[0] + "_" + ret[1]);
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the mask stored by the last rebuild. Empty or unknown names return 0, and an
        /// unknown name also sends a client report.
        /// </summary>
        public uint getBodyMaskByName(String name)
        {
            if (string.IsNullOrEmpty(name))
            {
                SWLogUtil.Error("getBodyMaskByName name null");
                return 0;
            }

            if (equipBodyMaskDic.ContainsKey(name))
            {
                return equipBodyMaskDic[name];
            }

            SWLogUtil.Error("getBodyMaskByName dress nul " + name);

            SWDataAdapterUtil.AddClientValueReport(Em_RPC_WapID.SPECIAL_PAGE,
                Em_RPC_ActionID.ARCloud3DDressUp,
                Em_RPC_Cloud3DDress_KeyReportCode.Error_Download_BodyMaskNotFound.ToString());
            return 0;
        }

        /// <summary>
        /// Returns the URL of the first zip whose type matches the running platform. Platforms
        /// other than iOS and Android always get null.
        /// </summary>
        public String getUrlByName(String name)
        {
            SWCloud3DDressUpInfo dressUpInfo = null;
            if (equipZipInfoDic.ContainsKey(name))
            {
                dressUpInfo = equipZipInfoDic[name];
            }
            else
            {
                SWLogUtil.Error("getUrlByName dress nul " + name);
                return null;
            }

            foreach (SWCloud3DDressUpZipInfo zipinfo in dressUpInfo.zipinfo)
            {
                //IOS
                if (zipinfo.ziptype == 1 && Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    return zipinfo.zipurl;
                }
                //安卓
                if (zipinfo.ziptype == 2 && Application.platform == RuntimePlatform.Android)
                {
                    return zipinfo.zipurl;
                }
            }
            SWLogUtil.Error("getUrlByName zip null:" + name);
            return null;
        }

        /// <summary>
        /// Follows the same platform matching as getUrlByName, returning the zip's MD5 instead of
        /// its URL.
        /// </summary>
        public String getMd5ByName(String name)
        {
            SWCloud3DDressUpInfo dressUpInfo = null;
            if (equipZipInfoDic.ContainsKey(name))
            {
                dressUpInfo = equipZipInfoDic[name];
            }
            else
            {
                SWLogUtil.Error("getMd5ByName dress nul " + name);
                return null;
            }

            foreach (SWCloud3DDressUpZipInfo zipinfo in dressUpInfo.zipinfo)
            {
                //IOS
                if (zipinfo.ziptype == 1 && Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    return zipinfo.zipmd5;
                }
                //安卓
                if (zipinfo.ziptype == 2 && Application.platform == RuntimePlatform.Android)
                {
                    return zipinfo.zipmd5;
                }
            }
            SWLogUtil.Error("getMd5ByName zip nul " + name);
            return null;
        }

        public SWCloud3DDressUpType getDressTypeByName(String name)
        {
            //1: 男, 2: 女
            int sex = SWServiceManager.getInstance().UserDataService.GetSelfSex();
            // Any sex value other than 1 or 2 is treated as 1, so the male table is searched.
            if (sex != 1 && sex != 2)
            {
                sex = 1;
            }
            if (sex == 1)
            {
                // Returns null when the tables have not been built or the type name is absent for
                // that sex.
                if (equipTypeDicMale != null && equipTypeDicMale.ContainsKey(name))
                {
                    return equipTypeDicMale[name];
                }
                return null;
            }
            else if (sex == 2)
            {
                if (equipTypeDicFemale != null && equipTypeDicFemale.ContainsKey(name))
                {
                    return equipTypeDicFemale[name];
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Uses only the first two "_" segments of name and returns the bundle file name of every
        /// registered zip that contains both of them as whole segments, in dictionary enumeration
        /// order. For example, "boy0_pants-1" matches both "boy0_pants-1" and
        /// "boy0_coat-1_pants-1". An empty name or one with fewer than two segments returns null.
        /// </summary>
        public List<String> getAllMayExistBundleName(String name)
        {
            if (string.IsNullOrEmpty(name))
            {
                SWLogUtil.Info("getAllMayExistBundleName name null");
                return null;
            }

            string[] keys = name.Split('_');

            if(keys.Length<2)
            {
                SWLogUtil.Info("getAllMayExistBundleName name ex");
                return null;
            }


            List<string> ret = new List<string>();

            string debug = string.Empty;

            Dictionary<String, SWCloud3DDressUpInfo>.KeyCollection col = equipZipInfoDic.Keys;

            
            foreach (String key in col)
            {
                // Matching is by whole "_" segments, so "boy0_coat-1" matches "boy0_coat-1_pants-1"
                // but not "boy0_coat-10".
                string[] segments = key.Split('_');
                if (segments.Contains(keys[0])&&segments.Contains(keys[1]))
                {
                    ret.Add(getBundleName(key));
                    debug += key;
                }
            }
            SWLogUtil.Info("getAllMayExistBundleName " + debug);
            return ret;
        }


        /// <summary>
        /// Appends the platform suffix: "boy0_coat-1" becomes "boy0_coat-1_android.assetbundle" on
        /// Android. Every other platform, the editor included, gets the "_ios.assetbundle" suffix.
        /// </summary>
        public static string getBundleName(String name)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return name + "_android.assetbundle";
            }
            else
            {
                return name + "_ios.assetbundle";
            }
        }
    }
}
