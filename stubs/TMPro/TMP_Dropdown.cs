// Stand-in for TMPro.TMP_Dropdown: options and the selected index kept as state; no list is shown.
using System.Collections.Generic;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }
        }

        int m_Value;

        public List<OptionData> options = new List<OptionData>();
        public int value { get => m_Value; set => m_Value = options.Count == 0 ? 0 : UnityEngine.Mathf.Clamp(value, 0, options.Count - 1); }

        public void Hide() { }
    }
}
