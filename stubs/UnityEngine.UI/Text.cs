// Stand-in for UnityEngine.UI.Text: keeps its string; draws nothing.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        string m_Text = "";

        public virtual string text { get => m_Text; set => m_Text = value; }
    }
}
