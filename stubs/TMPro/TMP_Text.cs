// Stand-in for TMPro.TMP_Text: keeps the string and text settings; draws nothing, so all text sits on one page.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Center, Midline }

    public struct TMP_PageInfo
    {
        public int lastCharacterIndex;
    }

    public class TMP_TextInfo
    {
        public int pageCount;
        public TMP_PageInfo[] pageInfo;
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        string m_text = "";

        public virtual string text { get => m_text; set => m_text = value; }
        public void SetText(string sourceText) => text = sourceText;

        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; } = 36f;
        public float fontSizeMin { get; set; } = 18f;
        public float fontSizeMax { get; set; } = 72f;
        public bool enableAutoSizing { get; set; }
        public TextAlignmentOptions alignment { get; set; }
        public Vector4 margin { get; set; }
        public int pageToDisplay { get; set; } = 1;

        /// <summary>
        /// The result is always one page ending at the last character, because no layout is done.
        /// </summary>
        public TMP_TextInfo textInfo => new TMP_TextInfo
        {
            pageCount = 1,
            pageInfo = new[] { new TMP_PageInfo { lastCharacterIndex = (m_text ?? "").Length - 1 } }
        };

        public void ForceMeshUpdate() { }
    }
}
