// Stand-in for Unity's UnityEngine.Rect: a 2D rectangle given by position and size.
using System.Globalization;

namespace UnityEngine
{
    public struct Rect
    {
        public float x { get; set; }
        public float y { get; set; }
        public float width { get; set; }
        public float height { get; set; }

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        /// <summary>
        /// These order the edges for a negative width or height, but Unity's xMin is always x and
        /// its xMax always x + width.
        /// </summary>
        public float xMin => System.Math.Min(x, x + width);
        public float xMax => System.Math.Max(x, x + width);
        public float yMin => System.Math.Min(y, y + height);
        public float yMax => System.Math.Max(y, y + height);

        public bool Contains(Vector3 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
    }
}
