// Stand-in for UnityEngine.Vector4.
namespace UnityEngine
{
    /// <summary>
    /// Unity's operators, conversions and magnitude are absent.
    /// </summary>
    public struct Vector4
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Vector4 zero => new Vector4(0f, 0f, 0f, 0f);
    }
}
