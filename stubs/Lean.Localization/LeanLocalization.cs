// Stands in for Lean Localization's LeanLocalization: the phrase tables per language, the current
// language and the change event.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Localization
{
    public class LeanLocalization : MonoBehaviour
    {
        public static List<string> CurrentLanguages = new List<string>();
        public static event Action OnLocalizationChanged;

        static readonly Dictionary<string, Dictionary<string, LeanTranslation>> tables = new Dictionary<string, Dictionary<string, LeanTranslation>>();
        static string currentLanguage;

        public static string CurrentLanguage
        {
            get => currentLanguage;
            set
            {
                if (currentLanguage == value) return;
                currentLanguage = value;
                UpdateTranslations();
            }
        }

        public static LeanTranslation GetTranslation(string name)
        {
            if (currentLanguage != null && name != null && tables.TryGetValue(currentLanguage, out var table) && table.TryGetValue(name, out var translation))
                return translation;
            return null;
        }

        public static string GetTranslationText(string name, string fallback = null)
        {
            var translation = GetTranslation(name);
            return translation != null ? translation.Text : fallback;
        }

        internal static void AddTranslation(string language, string name, string text)
        {
            if (!tables.TryGetValue(language, out var table))
            {
                tables[language] = table = new Dictionary<string, LeanTranslation>();
                CurrentLanguages.Add(language);
            }
            table[name] = new LeanTranslation { Text = text };
        }

        internal static void UpdateTranslations() => OnLocalizationChanged?.Invoke();
    }
}
