// Stands in for Lean Localization's LeanLocalizationLoader: reads "name = text" lines of a text asset
// into the phrase table of SourceLanguage.
using System;
using UnityEngine;

namespace Lean.Localization
{
    public class LeanLocalizationLoader : MonoBehaviour
    {
        public TextAsset Source;
        public string SourceLanguage;
        public string Separator = " = ";
        public string NewLine = "\\n";
        public string Comment = " // ";

        protected virtual void Start() => LoadFromSource();

        public void LoadFromSource()
        {
            if (Source == null || string.IsNullOrEmpty(SourceLanguage)) return;
            foreach (var raw in Source.text.Split('\n'))
            {
                var line = raw.TrimEnd('\r');
                int comment = string.IsNullOrEmpty(Comment) ? -1 : line.IndexOf(Comment, StringComparison.Ordinal);
                if (comment >= 0) line = line.Substring(0, comment);
                int separator = line.IndexOf(Separator, StringComparison.Ordinal);
                if (separator <= 0) continue;
                var text = line.Substring(separator + Separator.Length);
                if (!string.IsNullOrEmpty(NewLine)) text = text.Replace(NewLine, "\n");
                LeanLocalization.AddTranslation(SourceLanguage, line.Substring(0, separator).Trim(), text);
            }
            LeanLocalization.UpdateTranslations();
        }
    }
}
