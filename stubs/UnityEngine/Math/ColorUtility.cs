// Stand-in for UnityEngine.ColorUtility (real parsing of "#RGB[A]" / "#RRGGBB[AA]" strings).
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        public static bool TryParseHtmlString(string s, out Color color)
        {
            color = new Color(0f, 0f, 0f, 1f);
            // Only '#' hex strings parse here; Unity also accepts named colors such as red or blue
            // without '#'.
            if (string.IsNullOrEmpty(s) || s[0] != '#') return false;
            string h = s.Substring(1);
            if (h.Length == 3 || h.Length == 4)
            {
                var x = new System.Text.StringBuilder();
                foreach (char c in h) x.Append(c).Append(c);
                h = x.ToString();
            }
            if (h.Length == 6) h += "FF";
            if (h.Length != 8 || !uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return false;
            color = new Color32((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
            return true;
        }
    }
}
