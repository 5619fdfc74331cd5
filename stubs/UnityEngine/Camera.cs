// Stand-in for Unity's UnityEngine.Camera: keeps its settings and projects between world, viewport and screen (perspective) from its transform; nothing is drawn here.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();

        public Camera() { all.Add(this); }

        public static Camera main
        {
            get
            {
                all.RemoveAll(c => c == null);
                foreach (Camera c in all)
                    if (c.enabled && c.gameObject.activeInHierarchy && c.tag == "MainCamera") return c;
                return null;
            }
        }

        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public float depth { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;

        public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
        public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        public void Render() { }

        // Half the view height at distance 1 in front of the camera.
        float TanHalfFov => (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0);

        /// <summary>
        /// Every projection here is perspective and no orthographic mode exists, so
        /// orthographicSize never changes these results; Unity uses it when a camera is
        /// orthographic.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = TanHalfFov * p.z, w = h * aspect;
            if (p.z == 0) return new Vector3(0.5f, 0.5f, 0);
            return new Vector3(0.5f + p.x / (2 * w), 0.5f + p.y / (2 * h), p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float vx = pixelWidth > 0 ? position.x / pixelWidth : 0.5f, vy = pixelHeight > 0 ? position.y / pixelHeight : 0.5f;
            float h = TanHalfFov * position.z, w = h * aspect;
            Vector3 local = new Vector3((vx - 0.5f) * 2 * w, (vy - 0.5f) * 2 * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, origin - transform.position);
        }
    }
}
