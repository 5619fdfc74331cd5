/*
 * Keeps one process-wide face avatar configuration and adds its vertex blendshapes to avatar
 * meshes. checkAndUpdateAvatarConfig asks the native side for a config path and version over RPC
 * and loads the file on an IO thread. Back on the main thread it stores the config, refreshes
 * avatars through AvatarClothesInit and raises mOnRefreshAvatarConfigEvent.
 * refreshCurrConfigToAvatar then applies the stored config to an avatar's head, eye, tongue and
 * teeth meshes, adding a positive and a mirrored negative shape for each entry.
 * copyFaceAvatarBlendshapes instead copies shapes already added this way from one avatar to
 * another, and the static name helpers define the naming that all of these steps rely on.
 */
using System.Collections.Generic;
using System;
using System.IO;
using ProtoBuf;
using EldeBex;
using MITEVEX.Common;
using MITEVEX.App.UIAdapter;
namespace AssemblyCSharp
{
    public class SWFaceAvatarConfigMgr
    {
        /// <summary>
        /// Config that refreshCurrConfigToAvatar applies. It is null until the first successful
        /// update, and until then a refresh does nothing. It is written only on the main thread
        /// inside checkAndUpdateAvatarConfig.
        /// </summary>
        private SWFaceAvatarConfig mCurrAvatarConfig = null;
        /// <summary>
        /// Version of mCurrAvatarConfig. Starting at -1 lets any version of 0 or above be accepted
        /// on the first update.
        /// </summary>
        private int mCurrUpdateVer = -1;

        /// <summary>
        /// Marks the blendshapes this class adds, so isFaceBlendshapeName and the copy step can
        /// tell them apart from the mesh's own shapes. Changing it means shapes added under the old
        /// prefix are no longer recognized.
        /// </summary>
        public static String sFaceBlendshapeExtraNamePrefix = "faceblendshape_";

        public SWFaceAvatarConfigMgr()
        { }
        #region singleton impl
        private static SWFaceAvatarConfigMgr sInstance = null;

        private static object sLock = new object();
        /// <summary>
        /// Creates the singleton lazily with double-checked locking. The outer null test skips the
        /// lock once the instance exists, and the inner test stops two threads that both saw null
        /// from creating two instances.
        /// </summary>
        public static SWFaceAvatarConfigMgr sharedInstance()
        {
            if (sInstance == null)
            {
                lock (sLock)
                {
                    if (sInstance == null)
                    {
                        sInstance = new SWFaceAvatarConfigMgr();
                    }
                }
            }
            return sInstance;
        }
        /// <summary>
        /// Returns the instance without creating it, so it is null until sharedInstance has been
        /// called once.
        /// </summary>
        public static SWFaceAvatarConfigMgr getInstance()
        {
            return sInstance;
        }
        #endregion
        #region check and update
        public delegate void OnRefreshAvatarConfigHandler();
        /// <summary>
        /// Raised on the main thread after a newer config has been stored and
        /// AvatarClothesInit.refreshAvatarFromCurrAvatarConfig has run.
        /// </summary>
        public event OnRefreshAvatarConfigHandler mOnRefreshAvatarConfigEvent;
        /// <summary>
        /// May be called repeatedly, because nothing loads unless the reported version is newer
        /// than the current one. Example: with mCurrUpdateVer at 3, a reply of version 3 returns at
        /// once, while version 4 starts a load.
        /// </summary>
        public void checkAndUpdateAvatarConfig()
        {
            String configPath = string.Empty;
            int configVer = -1;
            // Synchronous RPC to the native side. A null result is logged and ends the update.
            PRCMessageResult ret = SWNativeCaller.SendMsg(EmRpcCmd.Cmd_AvatarConfig_U2N_GetAvatarConfigPath);
            if (null == ret)
            {
                SWLogUtil.Error("checkAndUpdateAvatarConfig get Path return null res");
                return;
            }
            RPCMessageAvatarConfig cfgMsg = SWProtoUtil.Deserialize<RPCMessageAvatarConfig>(ret.data);
            // A reply that cannot be parsed, or one with an empty path, means there is nothing to
            // load, and the method returns without logging.
            if (null == cfgMsg || null == cfgMsg.configPath || cfgMsg.configPath.Length == 0)
            {
                return;
            }
            configPath = cfgMsg.configPath;
            configVer = cfgMsg.configVer;
            if (configVer <= mCurrUpdateVer)
            {
                return;
            }
            // The load runs on the IO thread without gzip decompression, so the file at configPath
            // must hold raw protobuf bytes, as written by genPackedFaceAvatarConfigFromMesh with
            // isNeedCompress false.
            SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.IOThread, () =>
            {
                SWFaceAvatarConfig avatarConfig = SWFaceAvatarConfigTool.loadFaceAvatarConfigFromPath(configPath, false);
                // A failed load leaves the current config and version unchanged.
                if (null == avatarConfig)
                {
                    return;
                }
                SWThreadTaskhelper.DispatchThreadTask(SWThreadTaskhelper.ThreadType.MainThread, () =>
                {
                    // The version is checked again on the main thread because several loads may be
                    // dispatched before any of them finishes. An older load that completes late is
                    // dropped instead of replacing a newer config.
                    if (configVer <= mCurrUpdateVer)
                    {
                        return;
                    }
                    // Version and config are set before the refresh and the event, so handlers
                    // already see the new config through refreshCurrConfigToAvatar.
                    mCurrUpdateVer = configVer;
                    mCurrAvatarConfig = avatarConfig;
                    AvatarClothesInit.refreshAvatarFromCurrAvatarConfig();
                    if (null != mOnRefreshAvatarConfigEvent)
                    {
                        mOnRefreshAvatarConfigEvent();
                    }
                    SWLogUtil.Warn(string.Format("checkAndUpdateAvatarConfig to ver:{0}", mCurrUpdateVer));
                });
            });
        }
        #endregion
        #region refresh all avatarobj
        public void refreshCurrConfigToAvatar(UnityEngine.GameObject avatarObj)
        {
            if (null == avatarObj || null == mCurrAvatarConfig)
            {
                return;
            }
            applyFaceAvatarConfig(avatarObj, mCurrAvatarConfig);
        }

        /// <summary>
        /// Ignores the stored config and hands the clone refresh to AvatarClothesInit. Only a null
        /// avatar is rejected here.
        /// </summary>
        public void refreshCurrConfigToAvataForDelegate(UnityEngine.GameObject avatarObj, bool isBoy)
        {
            if (null == avatarObj)
            {
                return;
            }

            AvatarClothesInit.refreshCloneAvatarConfig(avatarObj, isBoy);
        }
        #endregion
        #region common
        /// <summary>
        /// Adds the config's shapes to each of the four face meshes in turn. Any exception is
        /// logged and swallowed, so meshes processed before it keep their new shapes.
        /// </summary>
        private void applyFaceAvatarConfig(UnityEngine.GameObject avatarObj, SWFaceAvatarConfig config)
        {
            if (null == avatarObj)
            {
                SWLogUtil.Warn("applyFaceAvatarConfig fail! avatarObj null");
                return;
            }
            if (null == config)
            {
                SWLogUtil.Warn("applyFaceAvatarConfig fail! config null");
                return;
            }

            try
            {
                System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                sw.Start();

                // apply head
                UnityEngine.Mesh headMesh = SWAvatarNodeUtil.findAvatarHeadMesh(avatarObj);
                int headApplyCount = applyMeshBlendshapes(headMesh, config.headBlendshapes);
                // Each configured entry can add two frames, positive and negative, so the expected
                // total is twice the count. For example, 10 head entries give 20, and a lower
                // applied count means some names already existed or the mesh was not found.
                int headConfigCount = config.headBlendshapes.Count * 2;

                // apply eye
                UnityEngine.Mesh eyeMesh = SWAvatarNodeUtil.findAvatarEyeMesh(avatarObj);
                int eyeApplyCount = applyMeshBlendshapes(eyeMesh, config.eyeBlendshapes);
                int eyeConfigCount = config.eyeBlendshapes.Count * 2;

                // apply tongue
                UnityEngine.Mesh tongueMesh = SWAvatarNodeUtil.findAvatarTongueMesh(avatarObj);
                int tongueApplyCount = applyMeshBlendshapes(tongueMesh, config.tongueBlendshapes);
                int tongueConfigCount = config.tongueBlendshapes.Count * 2;

                // apply teeth
                UnityEngine.Mesh teethMesh = SWAvatarNodeUtil.findAvatarTeethMesh(avatarObj);
                int teethApplyCount = applyMeshBlendshapes(teethMesh, config.teethBlendshapes);
                int teethConfigCount = config.teethBlendshapes.Count * 2;

                sw.Stop();
                SWLogUtil.Warn(string.Format("applyFaceAvatarConfig avatar:{0} cost:{1}ms head:{2}/{3} eye:{4}/{5} tongue:{6}/{7} teeth:{8}/{9}",
                    avatarObj.name, sw.ElapsedMilliseconds,
                    headApplyCount, headConfigCount,
                    eyeApplyCount, eyeConfigCount,
                    tongueApplyCount, tongueConfigCount,
                    teethApplyCount, teethConfigCount));
            }
            catch(Exception e)
            {
                SWLogUtil.Error("applyFaceAvatarConfig exception:" + e.Message);
            }
        }
        /// <summary>
        /// Returns how many blendshape frames were added to mesh. It returns 0 for a null mesh or a
        /// null list.
        /// </summary>
        private int applyMeshBlendshapes(UnityEngine.Mesh mesh, List<SWBlendshape> blendshapes)
        {
            if (null == mesh || null == blendshapes)
            {
                return 0;
            }
            int applyCount = 0;
            int vertCount = mesh.vertexCount;
            // Normals and tangents stay zero for every added shape, so the shapes move vertices
            // only. One pair of arrays is shared by all frames.
            UnityEngine.Vector3[] deltaNormals = new UnityEngine.Vector3[vertCount];
            UnityEngine.Vector3[] deltaTangents = new UnityEngine.Vector3[vertCount];
            for (int i = 0; i < blendshapes.Count; i++)
            {
                EldeBex.SWBlendshape sWBlendShape = blendshapes[i];
                string bsName = getFaceBlendshapeNameByType(sWBlendShape.type);
                int bsIndex = mesh.GetBlendShapeIndex(bsName);
                // If the positive name already exists, the whole entry is skipped, negative
                // included, so reapplying the same config to a mesh adds nothing.
                if (bsIndex >= 0) // already exist
                {
                    continue;
                }

                // positive
                {
                    // A fresh array per shape keeps one entry's deltas from carrying into the
                    // next. Vertices not listed in units keep a zero delta.
                    UnityEngine.Vector3[] deltaVertices = new UnityEngine.Vector3[vertCount];
                    for (int u = 0; u < sWBlendShape.units.Count; u++)
                    {
                        EldeBex.SWBlendshapeUnit unit = sWBlendShape.units[u];
                        uint vertexIndex = unit.vertexIndex;
                        // Units that point past the mesh's vertex count are dropped instead of
                        // throwing, so a config made for a larger mesh still applies in part.
                        if (vertexIndex >= vertCount)
                        {
                            continue;
                        }
                        deltaVertices[vertexIndex] = WXCCustomModel.convertPbVector3ToVector3(unit.deltaVertics);
                    }
                    // A single frame at weight 100, so setting this shape's weight to 100 gives
                    // the full delta.
                    mesh.AddBlendShapeFrame(bsName, 100, deltaVertices, deltaNormals, deltaTangents);
                    applyCount++;
                }

                // negative
                String bsMinusName = getFaceBlendshapeMinusNameByType(sWBlendShape.type);
                int bsMinusIndex = mesh.GetBlendShapeIndex(bsMinusName);
                // An existing negative name skips only the negative frame; the positive frame
                // above has already been added.
                if (bsMinusIndex >= 0) // already exist
                {
                    continue;
                }
                {
                    UnityEngine.Vector3[] deltaVertices = new UnityEngine.Vector3[vertCount];
                    for (int u = 0; u < sWBlendShape.units.Count; u++)
                    {
                        EldeBex.SWBlendshapeUnit unit = sWBlendShape.units[u];
                        uint vertexIndex = unit.vertexIndex;
                        if (vertexIndex >= vertCount)
                        {
                            continue;
                        }
                        deltaVertices[vertexIndex] = WXCCustomModel.convertPbVector3ToVector3(unit.deltaVertics);
                        deltaVertices[vertexIndex] = -deltaVertices[vertexIndex];
                    }
                    mesh.AddBlendShapeFrame(bsMinusName, 100, deltaVertices, deltaNormals, deltaTangents);
                    applyCount++;
                }

            }
            return applyCount;
        }

        #endregion

        #region faceblendshape name util
        /// <summary>
        /// Builds names from the numeric type: type 12 gives "faceblendshape_12", and its negative
        /// is "faceblendshape_12_R".
        /// </summary>
        public static string getFaceBlendshapeNameByType(uint type)
        {
            return getFaceBlendshapeNameByType(String.Format("{0}", type));
        }
        public static string getFaceBlendshapeMinusNameByType(uint type)
        {
            return getFaceBlendshapeMinusNameByType(String.Format("{0}", type));
        }
        public static string getFaceBlendshapeNameByType(String typeStr)
        {
            return sFaceBlendshapeExtraNamePrefix + typeStr;
        }
        public static string getFaceBlendshapeMinusNameByType(String typeStr)
        {
            return sFaceBlendshapeExtraNamePrefix + typeStr + "_R";
        }

        /// <summary>
        /// True only when the name starts with the prefix; null gives false.
        /// </summary>
        public static bool isFaceBlendshapeName(String bsName)
        {
            if (null == bsName)
            {
                return false;
            }
            return 0 == bsName.IndexOf(sFaceBlendshapeExtraNamePrefix);
        }

        #endregion
        #region copy mesh blendshape
        /// <summary>
        /// Copies prefixed shapes mesh by mesh in head, eye, tongue, teeth order. It returns false
        /// at the first mesh that is missing on either avatar or has a different vertex count, and
        /// shapes already copied to earlier meshes stay on dstObj. Exceptions are logged and also
        /// give false.
        /// </summary>
        public bool copyFaceAvatarBlendshapes(UnityEngine.GameObject srcObj, UnityEngine.GameObject dstObj)
        {
            if (null == srcObj || null == dstObj)
            {
                return false;
            }
            try
            {
                System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                sw.Start();
                // apply head
                UnityEngine.Mesh headMesh = SWAvatarNodeUtil.findAvatarHeadMesh(srcObj);
                UnityEngine.Mesh headMeshDst = SWAvatarNodeUtil.findAvatarHeadMesh(dstObj);
                if (!copyMeshBlendshapes(headMesh, headMeshDst))
                {
                    sw.Stop();
                    return false;
                }
                // apply eye
                UnityEngine.Mesh eyeMesh = SWAvatarNodeUtil.findAvatarEyeMesh(srcObj);
                UnityEngine.Mesh eyeMeshDst = SWAvatarNodeUtil.findAvatarEyeMesh(dstObj);
                if (!copyMeshBlendshapes(eyeMesh, eyeMeshDst))
                {
                    sw.Stop();
                    return false;
                }
                // apply tongue
                UnityEngine.Mesh tongueMesh = SWAvatarNodeUtil.findAvatarTongueMesh(srcObj);
                UnityEngine.Mesh tongueMeshDst = SWAvatarNodeUtil.findAvatarTongueMesh(dstObj);
                if (!copyMeshBlendshapes(tongueMesh, tongueMeshDst))
                {
                    sw.Stop();
                    return false;
                }
                // apply teeth
                UnityEngine.Mesh teethMesh = SWAvatarNodeUtil.findAvatarTeethMesh(srcObj);
                UnityEngine.Mesh teethMeshDst = SWAvatarNodeUtil.findAvatarTeethMesh(dstObj);
                if (!copyMeshBlendshapes(teethMesh, teethMeshDst))
                {
                    sw.Stop();
                    return false;
                }
                sw.Stop();
                SWLogUtil.Warn(string.Format("copyFaceAvatarBlendshapes src:{0}, dst:{1}, cost:{2}ms",
                    srcObj.name, dstObj.name, sw.ElapsedMilliseconds));
            }
            catch (Exception e)
            {
                SWLogUtil.Error("copyFaceAvatarBlendshapes exception:" + e.Message);
                return false;
            }
            return true;
        }

        private bool copyMeshBlendshapes(UnityEngine.Mesh srcMesh, UnityEngine.Mesh dstMesh)
        {
            if (null == srcMesh || null == dstMesh)
            {
                return false;
            }
            // Blendshape deltas are per vertex, so copying needs equal vertex counts. Otherwise
            // dstMesh is left unchanged and false is returned.
            if (srcMesh.vertexCount != dstMesh.vertexCount)
            {
                SWLogUtil.Warn(string.Format("copyMeshBlendshapes fail! vertex not equal: src={0}, dst={1}, srcname={2}, dstname={3}",
                    srcMesh.vertexCount, dstMesh.vertexCount, srcMesh.name, dstMesh.name));
                return false;
            }
            int vertexCount = srcMesh.vertexCount;
            for (int i = 0; i < srcMesh.blendShapeCount; i++)
            {
                String bsName = srcMesh.GetBlendShapeName(i);
                // Only shapes carrying the prefix are copied. The mesh's own shapes, and names
                // that already exist on dstMesh, are skipped.
                if (!isFaceBlendshapeName(bsName))
                {
                    continue;
                }
                int bsIndex = dstMesh.GetBlendShapeIndex(bsName);
                if (bsIndex >= 0) // already exist
                {
                    continue;
                }
                int frameCount = srcMesh.GetBlendShapeFrameCount(i);
                // Every frame is copied with its own weight and its normal and tangent deltas, so
                // shapes made by applyMeshBlendshapes arrive with weight 100 and zero normals.
                for (int f = 0; f < frameCount; f++)
                {
                    UnityEngine.Vector3[] deltaVertices = new UnityEngine.Vector3[vertexCount];
                    UnityEngine.Vector3[] deltaNormals = new UnityEngine.Vector3[vertexCount];
                    UnityEngine.Vector3[] deltaTangents = new UnityEngine.Vector3[vertexCount];
                    srcMesh.GetBlendShapeFrameVertices(i, f, deltaVertices, deltaNormals, deltaTangents);
                    dstMesh.AddBlendShapeFrame(bsName, srcMesh.GetBlendShapeFrameWeight(i, f),
                        deltaVertices, deltaNormals, deltaTangents);
                }
            }
            // Uploads dstMesh to the GPU; passing true frees its system-memory copy, so scripts
            // can no longer read its vertex data afterwards.
            dstMesh.UploadMeshData(true);
            return true;
        }
        #endregion
    }
}
