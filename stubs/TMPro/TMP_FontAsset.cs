// Stand-in for TMPro.TMP_FontAsset: a named placeholder asset.
namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.Object
    {
    }
}
