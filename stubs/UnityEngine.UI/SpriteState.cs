// Stand-in for UnityEngine.UI.SpriteState.
namespace UnityEngine.UI
{
    /// <summary>
    /// Unity's SpriteState also has a disabled sprite.
    /// </summary>
    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
    }
}
