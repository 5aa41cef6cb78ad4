// Stands in for Lean Localization's LeanLocalizedBehaviour: hands its phrase's translation to
// UpdateTranslation when enabled and whenever the localization changes.
using UnityEngine;

namespace Lean.Localization
{
    public abstract class LeanLocalizedBehaviour : MonoBehaviour
    {
        public string PhraseName;

        public abstract void UpdateTranslation(LeanTranslation translation);

        protected virtual void OnEnable()
        {
            LeanLocalization.OnLocalizationChanged += UpdateLocalization;
            UpdateLocalization();
        }

        protected virtual void OnDisable() => LeanLocalization.OnLocalizationChanged -= UpdateLocalization;

        void UpdateLocalization() => UpdateTranslation(LeanLocalization.GetTranslation(PhraseName));
    }
}
