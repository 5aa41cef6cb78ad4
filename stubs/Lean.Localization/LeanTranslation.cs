// Stands in for Lean Localization's LeanTranslation: the text of one phrase in the current language.
namespace Lean.Localization
{
    public class LeanTranslation
    {
        public string Text;
    }
}
