/*
 * Converts face blendshapes between Unity meshes and the protobuf SWFaceAvatarConfig that
 * SWFaceAvatarConfigMgr loads. For authoring, genPackedFaceAvatarConfigFromMesh collects the
 * prefixed, non-negative, single-frame shapes of the head, eye, tongue and teeth meshes and keeps
 * only vertices with a nonzero delta. It packs those units into one byte array per shape,
 * serializes the config and writes it to a file, gzip-compressed if asked. For loading,
 * loadFaceAvatarConfigFromPath reads the file, decompresses it if asked, deserializes it and
 * unpacks each byte array back into units. The compression flag used on write must match the
 * decompression flag used on read.
 */
using System.Collections.Generic;
using System;
using System.Text;
using System.IO;
using ProtoBuf;
using EldeBex;
using MITEVEX.Common;
using MITEVEX.App.UIAdapter;

namespace AssemblyCSharp
{
    public class SWFaceAvatarConfigTool
    {
        /// <summary>
        /// Byte sizes of an int and a float from BitConverter, 4 each, used to size and read the
        /// packed unit stream.
        /// </summary>
        private static int INT_LEN = BitConverter.GetBytes(1).Length;
        private static int FLOAT_LEN = BitConverter.GetBytes(1f).Length;
        /// <summary>
        /// Scratch buffers reused by every streamReadInt and streamReadFloat call; each read
        /// overwrites them before converting.
        /// </summary>
        private static byte[] sIntBuffer = new byte[INT_LEN];
        private static byte[] sFloatBuffer = new byte[FLOAT_LEN];
        #region apply by sorting
        /// <summary>
        /// A null mesh is skipped and leaves that part's list empty. A prefixed name whose suffix
        /// is not a number makes uint.Parse throw before the try block, so nothing is written and
        /// the exception leaves this method.
        /// </summary>
        public static void genPackedFaceAvatarConfigFromMesh(UnityEngine.Mesh headMesh, UnityEngine.Mesh eyeMesh,
            UnityEngine.Mesh tongueMesh, UnityEngine.Mesh teethMesh, String outputPath, bool isNeedCompress = true)
        {
            SWFaceAvatarConfig config = new SWFaceAvatarConfig();
            
            genPackedMeshBlendshapesFromMesh(headMesh, config.headBlendshapes);
            genPackedMeshBlendshapesFromMesh(eyeMesh, config.eyeBlendshapes);
            genPackedMeshBlendshapesFromMesh(tongueMesh, config.tongueBlendshapes);
            genPackedMeshBlendshapesFromMesh(teethMesh, config.teethBlendshapes);

            byte[] data = SWProtoUtil.Serialize<SWFaceAvatarConfig>(config);
            if(null == data)
            {
                UnityEngine.Debug.LogError("genPackedFaceAvatarConfigFromMesh fail ! serialize fail");
                return;
            }
            // Logs the data size and per-part shape counts through LogError, even on success.
            UnityEngine.Debug.LogError("config data len=" + data.Length 
                + ", head:" + config.headBlendshapes.Count + ", eye:" + config.eyeBlendshapes.Count
                + ", tongue:" + config.tongueBlendshapes.Count + ", teeth:" + config.teethBlendshapes.Count);
            try
            {
                // A compressed file must later be loaded with isNeedDecompress true.
                // SWFaceAvatarConfigMgr loads with false and so expects a file written without
                // compression.
                if (isNeedCompress)
                {
                    data = GZipCompress(data);
                }
                
                if (null == data)
                {
                    UnityEngine.Debug.LogError("genPackedFaceAvatarConfigFromMesh fail ! zip fail");
                    return;
                }
                // FileMode.Create overwrites any existing file at outputPath.
                using (FileStream fs = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(data, 0, data.Length);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("genPackedFaceAvatarConfigFromMesh exception: " + e.Message);
            }
        }

        /// <summary>
        /// Collects shapes the same way as the packed variant but keeps units as protobuf messages
        /// and never compresses. loadFaceAvatarConfigFromPath reads both forms, because
        /// parseBlendshapeBytes leaves shapes without unitsBytes as they are.
        /// </summary>
        private static void genFaceAvatarConfigFromMesh(UnityEngine.Mesh headMesh, UnityEngine.Mesh eyeMesh,
            UnityEngine.Mesh tongueMesh, UnityEngine.Mesh teethMesh, String outputPath)
        {
            SWFaceAvatarConfig config = new SWFaceAvatarConfig();

            genMeshBlendshapesFromMesh(headMesh, config.headBlendshapes);
            genMeshBlendshapesFromMesh(eyeMesh, config.eyeBlendshapes);
            genMeshBlendshapesFromMesh(tongueMesh, config.tongueBlendshapes);
            genMeshBlendshapesFromMesh(teethMesh, config.teethBlendshapes);

            byte[] data = SWProtoUtil.Serialize<SWFaceAvatarConfig>(config);
            if (null == data)
            {
                UnityEngine.Debug.LogError("genFaceAvatarConfigFromMesh fail ! serialize fail");
                return;
            }
            UnityEngine.Debug.LogError("config data len=" + data.Length
                + ", head:" + config.headBlendshapes.Count + ", eye:" + config.eyeBlendshapes.Count
                + ", tongue:" + config.tongueBlendshapes.Count + ", teeth:" + config.teethBlendshapes.Count);
            try
            {
                using (FileStream fs = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(data, 0, data.Length);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("genFaceAvatarConfigFromMesh exception: " + e.Message);
            }
        }

        /// <summary>
        /// Returns null when the file is missing or any step throws, and logs the error.
        /// Uncompressed data read with isNeedDecompress true fails inside GZipDecompress and also
        /// ends as null.
        /// </summary>
        public static SWFaceAvatarConfig loadFaceAvatarConfigFromPath(String path, bool isNeedDecompress)
        {
            if (File.Exists(path))
            {
                try
                {
                    using (FileStream fileRead = new FileStream(path, FileMode.Open, FileAccess.Read))
                    {
                        System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                        sw.Start();
                        long bytelength = fileRead.Length;
                        byte[] bytes = new byte[bytelength];
                        // Reads the whole file into one buffer sized to the file's length.
                        fileRead.Read(bytes, 0, (int)bytelength);
                        if (isNeedDecompress)
                        {
                            bytes = GZipDecompress(bytes);
                        }
                        // A null config is returned as is, without unpacking.
                        SWFaceAvatarConfig config = SWProtoUtil.Deserialize<SWFaceAvatarConfig>(bytes);
                        if(null != config)
                        {
                            parseBlendshapeBytes(config.headBlendshapes);
                            parseBlendshapeBytes(config.eyeBlendshapes);
                            parseBlendshapeBytes(config.tongueBlendshapes);
                            parseBlendshapeBytes(config.teethBlendshapes);
                        }
                        sw.Stop();
                        SWLogUtil.Info(string.Format("loadFaceAvatarConfigFromPath cost:{0}ms path:{1}", sw.ElapsedMilliseconds, path));

                        return config;
                    }
                }
                catch (Exception e)
                {
                    SWLogUtil.Error("loadFaceAvatarConfigFromPath exception: " + e.Message + ", path:" + path);
                }
            }
            else
            {
                SWLogUtil.Error("loadFaceAvatarConfigFromPath not exists: " + path);
            }
            return null;
        }

        /// <summary>
        /// Unpacks each shape's unitsBytes and appends the units after any already in units, then
        /// clears unitsBytes so the shape holds only one form. Shapes with null or empty bytes are
        /// left untouched. If unpacking fails, the bytes are still cleared and the shape gains no
        /// units.
        /// </summary>
        private static void parseBlendshapeBytes(List<SWBlendshape> blendshapes)
        {
            if(null == blendshapes)
            {
                return;
            }
            for(int i = 0; i < blendshapes.Count; i++)
            {
                SWBlendshape blend = blendshapes[i];
                if(null == blend.unitsBytes || blend.unitsBytes.Length == 0)
                {
                    continue;
                }
                List<SWBlendshapeUnit> parsedUnits = readStreamToBlendshapeUnits(blend.unitsBytes);
                if (null != parsedUnits)
                {
                    foreach (SWBlendshapeUnit unit in parsedUnits)
                    {
                        blend.units.Add(unit);
                    }
                }
                blend.unitsBytes = null;
            }
        }

        /// <summary>
        /// Returns false only for a null mesh; otherwise matching shapes are appended to
        /// outBlendshapes and true is returned.
        /// </summary>
        private static bool genMeshBlendshapesFromMesh(UnityEngine.Mesh mesh, List<SWBlendshape> outBlendshapes)
        {
            if(null == mesh)
            {
                return false;
            }
            for(int i = 0; i < mesh.blendShapeCount; i++)
            {
                String bsName = mesh.GetBlendShapeName(i);
                if(!SWFaceAvatarConfigMgr.isFaceBlendshapeName(bsName))
                {
                    continue;
                }
                // Any name containing "_R" is skipped, so "faceblendshape_12_R" is left out;
                // negative shapes are rebuilt from the positive ones when the config is applied.
                if(-1 != bsName.IndexOf("_R"))
                {
                    continue;
                }
                int frameCount = mesh.GetBlendShapeFrameCount(i);
                // Only one-frame shapes can be stored, since a unit holds a single delta per
                // vertex. Other shapes are logged and skipped.
                if(1 != frameCount)
                {
                    SWLogUtil.Error("genFaceAvatarConfigFromMesh fail! not support blendshapeFrameCount:" + frameCount
                        + ", bsName=" + bsName + ", meshName=" + mesh.name);
                    continue;
                }
                int vertexCount = mesh.vertexCount;
                UnityEngine.Vector3[] deltaVertices = new UnityEngine.Vector3[vertexCount];
                UnityEngine.Vector3[] deltaNormals = new UnityEngine.Vector3[vertexCount];
                UnityEngine.Vector3[] deltaTangents = new UnityEngine.Vector3[vertexCount];
                mesh.GetBlendShapeFrameVertices(i, 0, deltaVertices, deltaNormals, deltaTangents);

                SWBlendshape sWBlendshape = new SWBlendshape();
                // The type is the text after the prefix, so "faceblendshape_12" gives 12. A suffix
                // that is not a number throws FormatException.
                sWBlendshape.type = uint.Parse(bsName.Substring(SWFaceAvatarConfigMgr.sFaceBlendshapeExtraNamePrefix.Length));
                for (int d = 0; d < deltaVertices.Length; d++)
                {
                    UnityEngine.Vector3 val = deltaVertices[d];
                    // Unity's Vector3 == compares approximately, so zero and near-zero deltas are
                    // left out. Only moved vertices are stored, keyed by their index.
                    if (val == UnityEngine.Vector3.zero)
                    {
                        continue;
                    }
                    SWBlendshapeUnit unit = new SWBlendshapeUnit();
                    unit.vertexIndex = (uint)d;
                    unit.deltaVertics = convertVector3ToPbVector3(val);
                    sWBlendshape.units.Add(unit);
                }
                outBlendshapes.Add(sWBlendshape);
            }
            return true;
        }

        /// <summary>
        /// Collects the same shapes as genMeshBlendshapesFromMesh but stores each shape's units
        /// packed into unitsBytes.
        /// </summary>
        private static bool genPackedMeshBlendshapesFromMesh(UnityEngine.Mesh mesh, List<SWBlendshape> outBlendshapes)
        {
            if (null == mesh)
            {
                return false;
            }
            for (int i = 0; i < mesh.blendShapeCount; i++)
            {
                String bsName = mesh.GetBlendShapeName(i);
                if (!SWFaceAvatarConfigMgr.isFaceBlendshapeName(bsName))
                {
                    continue;
                }
                if (-1 != bsName.IndexOf("_R"))
                {
                    continue;
                }
                int frameCount = mesh.GetBlendShapeFrameCount(i);
                if (1 != frameCount)
                {
                    SWLogUtil.Error("genFaceAvatarConfigFromMesh fail! not support blendshapeFrameCount:" + frameCount
                        + ", bsName=" + bsName + ", meshName=" + mesh.name);
                    continue;
                }
                int vertexCount = mesh.vertexCount;
                UnityEngine.Vector3[] deltaVertices = new UnityEngine.Vector3[vertexCount];
                UnityEngine.Vector3[] deltaNormals = new UnityEngine.Vector3[vertexCount];
                UnityEngine.Vector3[] deltaTangents = new UnityEngine.Vector3[vertexCount];
                mesh.GetBlendShapeFrameVertices(i, 0, deltaVertices, deltaNormals, deltaTangents);

                SWBlendshape sWBlendshape = new SWBlendshape();
                sWBlendshape.type = uint.Parse(bsName.Substring(SWFaceAvatarConfigMgr.sFaceBlendshapeExtraNamePrefix.Length));
                for (int d = 0; d < deltaVertices.Length; d++)
                {
                    UnityEngine.Vector3 val = deltaVertices[d];
                    if (val == UnityEngine.Vector3.zero)
                    {
                        continue;
                    }
                    SWBlendshapeUnit unit = new SWBlendshapeUnit();
                    unit.vertexIndex = (uint)d;
                    unit.deltaVertics = convertVector3ToPbVector3(val);
                    sWBlendshape.units.Add(unit);
                }
                // Units are packed into bytes and the list is cleared, so the serialized config
                // carries only unitsBytes for these shapes.
                sWBlendshape.unitsBytes = writeBlendshapeUnitsToStream(sWBlendshape.units);
                sWBlendshape.units.Clear();
                outBlendshapes.Add(sWBlendshape);
            }
            return true;
        }

        private static SWWrapperVector3 convertVector3ToPbVector3(UnityEngine.Vector3 v)
        {
            SWWrapperVector3 retv = new SWWrapperVector3();
            retv.x = v.x;
            retv.y = v.y;
            retv.z = v.z;
            return retv;
        }

        private static UnityEngine.Vector3 convertPbVector3ToVector3(SWWrapperVector3 pbV)
        {
            return new UnityEngine.Vector3(pbV.x, pbV.y, pbV.z);
        }

        private static byte[] writeBlendshapeUnitsToStream(List<SWBlendshapeUnit> units)
        {
            if(null == units)
            {
                return null;
            }
            // Layout: one int count, then for each unit an int vertex index and three floats x, y,
            // z, all in BitConverter's machine byte order. The capacity matches exactly; for
            // example, 2 units take 2*(4*3+4)+4 = 36 bytes.
            MemoryStream ms = new MemoryStream(units.Count * (FLOAT_LEN * 3 + INT_LEN) + INT_LEN);
            streamWriteInt(ms, units.Count);
            foreach (SWBlendshapeUnit unit in units)
            {
                streamWriteInt(ms, (int)unit.vertexIndex);
                streamWriteFloat(ms, unit.deltaVertics.x);
                streamWriteFloat(ms, unit.deltaVertics.y);
                streamWriteFloat(ms, unit.deltaVertics.z);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Reads the layout back. A short buffer makes a read helper throw, and a negative count
        /// makes the List constructor throw; both are caught, logged and returned as null. Bytes
        /// after the last unit are ignored.
        /// </summary>
        private static List<SWBlendshapeUnit> readStreamToBlendshapeUnits(byte[] bytes)
        {
            if(null == bytes)
            {
                return null;
            }
            MemoryStream ms = new MemoryStream(bytes);
            List<SWBlendshapeUnit> retUnits = null;
            try
            {
                int unitCount = streamReadInt(ms);
                retUnits = new List<SWBlendshapeUnit>(unitCount);
                for (int i = 0; i < unitCount; i++)
                {
                    SWBlendshapeUnit unit = new SWBlendshapeUnit();
                    // The index was written as a signed int, and the cast back restores the
                    // original unsigned value.
                    unit.vertexIndex = (uint)streamReadInt(ms);
                    unit.deltaVertics = new SWWrapperVector3();
                    unit.deltaVertics.x = streamReadFloat(ms);
                    unit.deltaVertics.y = streamReadFloat(ms);
                    unit.deltaVertics.z = streamReadFloat(ms);
                    retUnits.Add(unit);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("readStreamToBlendshapeUnits read error:" + e.Message);
                return null;
            }
            return retUnits;
        }

        private static void streamWriteInt(MemoryStream ms, int val)
        {
            Byte[] valByte = BitConverter.GetBytes(val);
            ms.Write(valByte, 0, valByte.Length);
        }
        private static void streamWriteFloat(MemoryStream ms, float val)
        {
            Byte[] valByte = BitConverter.GetBytes(val);
            ms.Write(valByte, 0, valByte.Length);
        }
        /// <summary>
        /// Throws when fewer than sIntBuffer.Length bytes remain, which readStreamToBlendshapeUnits
        /// turns into a null result.
        /// </summary>
        private static int streamReadInt(MemoryStream ms)
        {
            int readLen  = ms.Read(sIntBuffer, 0, sIntBuffer.Length);
            if(readLen < sIntBuffer.Length)
            {
                throw new Exception();
            }
            return BitConverter.ToInt32(sIntBuffer, 0);
        }
        private static float streamReadFloat(MemoryStream ms)
        {
            int readLen = ms.Read(sFloatBuffer, 0, sFloatBuffer.Length);
            if (readLen < sFloatBuffer.Length)
            {
                throw new Exception();
            }
            return BitConverter.ToSingle(sFloatBuffer, 0);
        }

        #endregion
        #region common 
        /// <summary>
        /// Decompresses in 40960-byte chunks until the gzip stream returns 0. Input that is not
        /// gzip throws, and loadFaceAvatarConfigFromPath catches it.
        /// </summary>
        private static Byte[] GZipDecompress(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (var stream = new System.IO.Compression.GZipStream(new MemoryStream(data), System.IO.Compression.CompressionMode.Decompress))
                {
                    const int size = 40960;
                    byte[] buf = new byte[size];
                    int n;
                    while ((n = stream.Read(buf, 0, buf.Length)) != 0)
                    {
                        ms.Write(buf, 0, n);
                    }
                    stream.Close();
                }
                return ms.ToArray();
            }
        }
        private static Byte[] GZipCompress(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (var stream = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress))
                {
                    stream.Write(data, 0, data.Length);
                    // Closing the gzip stream before ToArray flushes its last block and footer.
                    // This also closes ms, and MemoryStream.ToArray still works on a closed
                    // stream.
                    stream.Close();
                }
                return ms.ToArray();
            }
        }
        #endregion
    }
}
