// Stand-in for TMPro.TMP_InputField: keeps the entered text; no keyboard.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        string m_Text = "";

        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public void ActivateInputField() { }
    }
}
