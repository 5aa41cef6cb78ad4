// Stand-in for TMPro.TextMeshProUGUI (UI text).
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
