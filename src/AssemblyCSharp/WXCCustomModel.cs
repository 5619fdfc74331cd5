/*
 * Converts a Unity mesh with a single submesh into an in-memory model of vertices, UVs, 1-based
 * triangles and sparse blendshape deltas. It then writes that model as OBJ-style text extended
 * with tagged blendshape blocks. convertMeshToModel fills the public fields and
 * OutputCustomModelFile writes whatever they hold at call time. A separate path,
 * genFaceAvatarConfigFromMesh, walks up to four meshes and keeps only face blendshapes that pass a
 * name filter. It stores their non-zero deltas as protobuf units, serializes the config to fixed
 * files and writes a text dump beside it.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using UnityEngine;
using MITEVEX.Common;
using EldeBex;

namespace AssemblyCSharp
{
    public class WXCCustomModel
    {
        /// <summary>
        /// One sparse blendshape delta: a 0-based vertex index in mesh order and that vertex's
        /// offset.
        /// </summary>
        public struct BlendshapeUnit
        {
            public int index;
            public Vector3 offset;

            public BlendshapeUnit(int idx, Vector3 off)
            {
                index = idx;
                offset = off;
            }
        }

        /// <summary>
        /// These tags bracket each named blendshape block in the output file. The shape tags wrap
        /// the face dictionary and the anim tags wrap the animation dictionary.
        /// </summary>
        private static string CUSTOM_MODEL_TAG_SHAPE_BLENDSHAPE_BEGIN = "shape_bs_begin";
        private static string CUSTOM_MODEL_TAG_SHAPE_BLENDSHAPE_END = "shape_bs_end";
        private static string CUSTOM_MODEL_TAG_ANIM_BLENDSHAPE_BEGIN = "anim_bs_begin";
        private static string CUSTOM_MODEL_TAG_ANIM_BLENDSHAPE_END = "anim_bs_end";

        public static WXCCustomModel ParseCustomModelFile(string path)
        {
            WXCCustomModel model = new WXCCustomModel();

            return model;
        }

        /// <summary>
        /// Returns false, after logging, when vertices or UVs are null or when any exception is
        /// thrown while building or writing. Returns true once the file has been written.
        /// </summary>
        public bool OutputCustomModelFile(string path)
        {
            try
            {
                // This check runs before any text is built, so missing geometry never produces a
                // partial file.
                if (this._mVertex == null || this._mUVs == null)
                {
                    SWLogUtil.Error("OutputCustomModelFile fail: vertex or uv empty");
                    return false;
                }

                StringBuilder sb = new StringBuilder();
                foreach (Vector3 v in this._mVertex)
                {
                    // Writes (x, z, -y), so (1, 2, 3) becomes "v 1 3 -2". InvariantCulture keeps
                    // '.' as the decimal separator on every device locale.
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "v {0} {1} {2}\n", v.x, v.z, -v.y));
                }
                foreach (Vector2 uv in this._mUVs)
                {
                    // UVs are written unchanged, in the same order as the vertices.
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "vt {0} {1}\n", uv.x, uv.y));
                }
                foreach (int[] triangles in this._mTriangles)
                {
                    sb.Append("f");
                    for (int j = 0; j < triangles.Length; j++)
                    {
                        // Vertex and UV share each index, since UV i belongs to vertex i. Indices
                        // are already 1-based from convertMeshToModel, so {1, 2, 3} becomes "f 1/1
                        // 2/2 3/3".
                        sb.AppendFormat(" {0}/{0}", triangles[j]);
                    }
                    sb.Append("\n");
                }

                foreach (KeyValuePair<string, WXCCustomModel.BlendshapeUnit[]> kv in this._mFaceBlendshapes)
                {
                    // Each block is a begin line with the blendshape name, then one "index x y z"
                    // line per unit, then an end line that carries only the tag.
                    sb.AppendFormat("{0} {1}\n", CUSTOM_MODEL_TAG_SHAPE_BLENDSHAPE_BEGIN, kv.Key);
                    foreach (WXCCustomModel.BlendshapeUnit unit in kv.Value)
                    {
                        // Unlike face indices, unit.index is 0-based. Offsets keep Unity axes,
                        // without the x, z, -y swap applied to vertices.
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2} {3}\n", unit.index, unit.offset.x, unit.offset.y, unit.offset.z);
                    }
                    sb.AppendFormat("{0}\n", CUSTOM_MODEL_TAG_SHAPE_BLENDSHAPE_END, kv.Key);
                }

                foreach (KeyValuePair<string, WXCCustomModel.BlendshapeUnit[]> kv in this._mAnimBlendshapes)
                {
                    sb.AppendFormat("{0} {1}\n", CUSTOM_MODEL_TAG_ANIM_BLENDSHAPE_BEGIN, kv.Key);
                    foreach (WXCCustomModel.BlendshapeUnit unit in kv.Value)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0} {1} {2} {3}\n", unit.index, unit.offset.x, unit.offset.y, unit.offset.z);
                    }
                    sb.AppendFormat("{0}\n", CUSTOM_MODEL_TAG_ANIM_BLENDSHAPE_END, kv.Key);
                }

                // StreamWriter(path) creates or overwrites the file rather than appending.
                using (StreamWriter sw = new StreamWriter(path))
                {
                    sw.Write(sb.ToString());
                }
            }
            catch (Exception e)
            {
                SWLogUtil.Error("OutputCustomModelFile exception:" + e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// _mVertex and _mUVs stay null until set. The output writer refuses to write while either
        /// is null.
        /// </summary>
        public Vector3[] _mVertex;
        public Vector2[] _mUVs;
        /// <summary>
        /// When filled by convertMeshToModel, each entry holds three 1-based vertex indices.
        /// </summary>
        public IList<int[]> _mTriangles = new List<int[]>();
        /// <summary>
        /// Keyed by blendshape name, and each array holds only the vertices that move.
        /// </summary>
        public IDictionary<string, WXCCustomModel.BlendshapeUnit[]> _mFaceBlendshapes = new Dictionary<string, WXCCustomModel.BlendshapeUnit[]>();
        public IDictionary<string, WXCCustomModel.BlendshapeUnit[]> _mAnimBlendshapes = new Dictionary<string, WXCCustomModel.BlendshapeUnit[]>();

        /// <summary>
        /// Returns null for a mesh whose submesh count isn't exactly one, or for any blendshape
        /// with other than one frame. The flag picks which dictionary is filled; the other stays
        /// empty.
        /// </summary>
        public static WXCCustomModel convertMeshToModel(Mesh mesh, bool isFaceBlendshape)
        {
            if (mesh.subMeshCount != 1)
            {
                SWLogUtil.Error("convertMeshToModel fail! not support subMeshCount:" + mesh.subMeshCount);
                return null;
            }
            WXCCustomModel model = new WXCCustomModel();

            model._mVertex = mesh.vertices;
            model._mUVs = mesh.uv;
            int[] triangles = mesh.GetTriangles(0);
            // Steps through the flat index list three at a time. Adding 1 turns Unity's 0-based
            // indices into the file's 1-based ones, so 0, 1, 2 becomes {1, 2, 3}.
            for (int i = 0; i < triangles.Length; i += 3)
            {
                int[] tri = { triangles[i] + 1, triangles[i + 1] + 1, triangles[i + 2] + 1 };
                model._mTriangles.Add(tri);
            }

            IDictionary<string, WXCCustomModel.BlendshapeUnit[]> shapeDict = new Dictionary<string, WXCCustomModel.BlendshapeUnit[]>();
            for (int bsIdx = 0; bsIdx < mesh.blendShapeCount; bsIdx++)
            {
                string bsName = mesh.GetBlendShapeName(bsIdx);
                int frameCount = mesh.GetBlendShapeFrameCount(bsIdx);
                // A single multi-frame blendshape aborts the whole conversion and discards the
                // shapes already gathered.
                if (frameCount != 1)
                {
                    SWLogUtil.Error("convertMeshToModel fail! not support blendshapeFrameCount:" + frameCount + ", bsName=" + bsName);
                    return null;
                }

                int vertexCount = mesh.vertexCount;
                Vector3[] deltaVertics = new Vector3[vertexCount];
                Vector3[] deltaNormals = new Vector3[vertexCount];
                Vector3[] deltaTangents = new Vector3[vertexCount];
                // Arrays are sized to vertexCount for GetBlendShapeFrameVertices. The normal and
                // tangent deltas are read but not kept.
                mesh.GetBlendShapeFrameVertices(bsIdx, 0, deltaVertics, deltaNormals, deltaTangents);

                List<WXCCustomModel.BlendshapeUnit> list = new List<WXCCustomModel.BlendshapeUnit>();
                for (int vIdx = 0; vIdx < deltaVertics.Length; vIdx++)
                {
                    Vector3 v = deltaVertics[vIdx];
                    // Unity's Vector3 inequality is approximate, so deltas within about 1e-5 of
                    // zero are dropped as well.
                    if (v != Vector3.zero)
                    {
                        list.Add(new WXCCustomModel.BlendshapeUnit(vIdx, v));
                    }
                }
                // A repeated blendshape name overwrites the earlier entry instead of throwing.
                shapeDict[bsName] = list.ToArray();
            }
            if (isFaceBlendshape)
            {
                model._mFaceBlendshapes = shapeDict;
            }
            else
            {
                model._mAnimBlendshapes = shapeDict;
            }
            return model;
        }

        /// <summary>
        /// 离线导出人头到data数据,新APP接入的时候需要此数据（不包含骨骼动画）
        /// </summary>
        public static void genFaceAvatarConfigFromMesh(Mesh headMesh, Mesh eyeMesh, Mesh tongueMesh, Mesh teethMesh)
        {
            // Any of the four meshes may be null; the helper skips it, and its return value is
            // ignored here.
            SWFaceAvatarConfig config = new SWFaceAvatarConfig();
            genMeshBlendshapesFromMesh(headMesh, config.headBlendshapes);
            genMeshBlendshapesFromMesh(eyeMesh, config.eyeBlendshapes);
            genMeshBlendshapesFromMesh(tongueMesh, config.tongueBlendshapes);
            genMeshBlendshapesFromMesh(teethMesh, config.teethBlendshapes);

            // On a null result the method returns before any file is touched.
            byte[] data = MITEVEX.Common.SWProtoUtil.Serialize<SWFaceAvatarConfig>(config);
            if (data == null)
            {
                Debug.LogError("genFaceAvatarConfigFromMesh fail ! serialize fail");
                return;
            }

            Debug.LogError("config data len=" + data.Length
                + ", head:" + config.headBlendshapes.Count
                + ", eye:" + config.eyeBlendshapes.Count
                + ", tongue:" + config.tongueBlendshapes.Count
                + ", teeth:" + config.teethBlendshapes.Count
                );

            try
            {
                // FileMode.Create overwrites an existing file. An exception from either write is
                // only logged, so the caller isn't told of the failure.
                using (FileStream fs = new FileStream("/Users/devuser/Documents/extra_blendshape.dat", FileMode.Create, FileAccess.Write))
                {
                    fs.Write(data, 0, data.Length);
                }

                using (StreamWriter sw = new StreamWriter("/Users/devuser/Documents/extra_blendshape.txt"))
                {
                    sw.Write(config.ToString());
                }
            }
            catch (Exception e)
            {
                Debug.LogError("genFaceAvatarConfigFromMesh exception: " + e.Message);
            }

        }

        /// <summary>
        /// Appends into the caller's list. Returns false only for a null mesh. Skips names the face
        /// filter rejects and names containing "_R". Logs and skips multi-frame shapes instead of
        /// aborting like convertMeshToModel.
        /// </summary>
        private static bool genMeshBlendshapesFromMesh(Mesh mesh, List<SWBlendshape> outBlendshapes)
        {
            if (mesh == null)
            {
                return false;
            }

            for (int bsIdx = 0; bsIdx < mesh.blendShapeCount; bsIdx++)
            {
                string bsName = mesh.GetBlendShapeName(bsIdx);
                if (!SWFaceAvatarConfigMgr.isFaceBlendshapeName(bsName))
                {
                    continue;
                }
                // Matches "_R" anywhere in the name, not just at the end.
                if (bsName.IndexOf("_R") >= 0)
                {
                    continue;
                }

                int frameCount = mesh.GetBlendShapeFrameCount(bsIdx);
                if (frameCount != 1)
                {
                    SWLogUtil.Error("genFaceAvatarConfigFromMesh fail! not support blendshapeFrameCount:"
                        + frameCount + ", bsName=" + bsName
                        + ", meshName=" + mesh.name);
                    continue;
                }

                int vertexCount = mesh.vertexCount;
                Vector3[] deltaVertics = new Vector3[vertexCount];
                Vector3[] deltaNormals = new Vector3[vertexCount];
                Vector3[] deltaTangents = new Vector3[vertexCount];
                mesh.GetBlendShapeFrameVertices(bsIdx, 0, deltaVertics, deltaNormals, deltaTangents);

                SWBlendshape bs = new SWBlendshape();
                // Drops as many leading characters as the prefix has, without checking that they
                // match. A name made of the prefix plus "12" gives type 12. A remainder that isn't
                // a non-negative integer throws from UInt32.Parse, and this call isn't inside any
                // try block.
                bs.type = UInt32.Parse(bsName.Substring(SWFaceAvatarConfigMgr.sFaceBlendshapeExtraNamePrefix.Length));
                for (int vIdx = 0; vIdx < deltaVertics.Length; vIdx++)
                {
                    Vector3 v = deltaVertics[vIdx];
                    if (v != Vector3.zero)
                    {
                        SWBlendshapeUnit unit = new SWBlendshapeUnit();
                        // Stored 0-based, like the in-memory BlendshapeUnit indices.
                        unit.vertexIndex = (uint)vIdx;
                        unit.deltaVertics = convertVector3ToPbVector3(v);
                        bs.units.Add(unit);
                    }
                }
                outBlendshapes.Add(bs);
            }
            return true;
        }

        /// <summary>
        /// Copies the three components one by one into the protobuf wrapper type;
        /// convertPbVector3ToVector3 reverses this.
        /// </summary>
        public static SWWrapperVector3 convertVector3ToPbVector3(Vector3 v)
        {
            SWWrapperVector3 pbV = new SWWrapperVector3();
            pbV.x = v.x;
            pbV.y = v.y;
            pbV.z = v.z;
            return pbV;
        }

        public static Vector3 convertPbVector3ToVector3(SWWrapperVector3 pbV)
        {
            return new Vector3(pbV.x, pbV.y, pbV.z);
        }
    }
}
