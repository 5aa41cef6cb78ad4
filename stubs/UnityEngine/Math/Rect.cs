// Stand-in for UnityEngine.Rect.
namespace UnityEngine
{
    /// <summary>
    /// Only fields and constructor; Unity's xMin, center, Contains and others are absent.
    /// </summary>
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

    }
}
