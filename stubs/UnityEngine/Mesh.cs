// Stand-in for Unity's UnityEngine.Mesh: vertices, uvs, triangles per submesh and blend shapes, kept and read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        class Frame { public float weight; public Vector3[] dv, dn, dt; }
        class Shape { public string name; public readonly List<Frame> frames = new List<Frame>(); }

        Vector3[] verts = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        List<int[]> subMeshes = new List<int[]> { new int[0] };
        readonly List<Shape> shapes = new List<Shape>();

        public bool isReadable { get; private set; } = true;

        public Vector3[] vertices { get => Readable("vertices") ? (Vector3[])verts.Clone() : new Vector3[0]; set => verts = (Vector3[])value.Clone(); }
        /// <summary>
        /// Any length is kept here, but Unity rejects a uv array whose length differs from the
        /// vertex count.
        /// </summary>
        public Vector2[] uv { get => Readable("uv") ? (Vector2[])uvs.Clone() : new Vector2[0]; set => uvs = (Vector2[])value.Clone(); }
        /// <summary>
        /// This sets submesh 0 without checking that the count is a multiple of three or that each
        /// index is below vertexCount, but Unity rejects such an array with an error.
        /// </summary>
        public int[] triangles { get => GetTriangles(0); set => subMeshes[0] = (int[])value.Clone(); }
        public int vertexCount => verts.Length;

        public int subMeshCount
        {
            get => subMeshes.Count;
            set
            {
                if (value < 1) value = 1;
                while (subMeshes.Count < value) subMeshes.Add(new int[0]);
                if (subMeshes.Count > value) subMeshes.RemoveRange(value, subMeshes.Count - value);
            }
        }

        public int[] GetTriangles(int submesh)
        {
            if (submesh < 0 || submesh >= subMeshes.Count) throw new IndexOutOfRangeException("Failed getting triangles. Submesh index is out of bounds.");
            return Readable("triangles") ? (int[])subMeshes[submesh].Clone() : new int[0];
        }

        bool Readable(string what)
        {
            if (!isReadable) Debug.LogError("Not allowed to access " + what + " on mesh '" + name + "' (isReadable is false)");
            return isReadable;
        }

        /// <summary>
        /// This only marks the mesh unreadable when asked and sends nothing to the graphics device,
        /// unlike Unity.
        /// </summary>
        public void UploadMeshData(bool markNoLongerReadable)
        {
            if (markNoLongerReadable) isReadable = false;
        }

        public int blendShapeCount => shapes.Count;

        Shape ShapeAt(int index)
        {
            if (index < 0 || index >= shapes.Count) throw new ArgumentOutOfRangeException(nameof(index), "Blend shape index out of range");
            return shapes[index];
        }

        public string GetBlendShapeName(int shapeIndex) => ShapeAt(shapeIndex).name;
        public int GetBlendShapeIndex(string blendShapeName) => shapes.FindIndex(s => s.name == blendShapeName);
        public int GetBlendShapeFrameCount(int shapeIndex) => ShapeAt(shapeIndex).frames.Count;

        Frame FrameAt(int shapeIndex, int frameIndex)
        {
            var frames = ShapeAt(shapeIndex).frames;
            if (frameIndex < 0 || frameIndex >= frames.Count) throw new ArgumentOutOfRangeException(nameof(frameIndex), "Blend shape frame index out of range");
            return frames[frameIndex];
        }

        public float GetBlendShapeFrameWeight(int shapeIndex, int frameIndex) => FrameAt(shapeIndex, frameIndex).weight;

        public void GetBlendShapeFrameVertices(int shapeIndex, int frameIndex, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            Frame f = FrameAt(shapeIndex, frameIndex);
            Copy(f.dv, deltaVertices);
            Copy(f.dn, deltaNormals);
            Copy(f.dt, deltaTangents);
        }

        void Copy(Vector3[] from, Vector3[] to)
        {
            if (to == null) return;
            if (to.Length != verts.Length) throw new ArgumentException("Array size must match the mesh vertex count");
            if (from == null) Array.Clear(to, 0, to.Length);
            else Array.Copy(from, to, to.Length);
        }

        public void AddBlendShapeFrame(string shapeName, float frameWeight, Vector3[] deltaVertices, Vector3[] deltaNormals, Vector3[] deltaTangents)
        {
            if (deltaVertices == null || deltaVertices.Length != verts.Length
                || (deltaNormals != null && deltaNormals.Length != verts.Length)
                || (deltaTangents != null && deltaTangents.Length != verts.Length))
                throw new ArgumentException("Blend shape frame arrays must match the mesh vertex count");
            Shape s = shapes.Find(x => x.name == shapeName);
            if (s == null) shapes.Add(s = new Shape { name = shapeName });
            else if (s.frames.Count > 0 && frameWeight <= s.frames[s.frames.Count - 1].weight)
            {
                Debug.LogError("Blend shape frame weight must be greater than the previous frame's (" + shapeName + ")");
                return;
            }
            s.frames.Add(new Frame
            {
                weight = frameWeight,
                dv = (Vector3[])deltaVertices.Clone(),
                dn = (Vector3[])deltaNormals?.Clone(),
                dt = (Vector3[])deltaTangents?.Clone(),
            });
        }
    }
}
