// Stand-in for TMPro.TextMeshPro (world-space text).
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
    }
}
