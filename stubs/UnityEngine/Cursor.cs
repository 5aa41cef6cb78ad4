// Stand-in for UnityEngine.Cursor: the pointer's visibility and image kept as state.
namespace UnityEngine
{
    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public enum CursorMode { Auto, ForceSoftware }
}
