using Lean.Localization;

/// <summary>
/// The match-3 texts: a key's translation, or the key itself when it has none.
/// </summary>
public class LocalizationAssistant : MonoBehaviourAssistant<LocalizationAssistant> {
	public string this[string key] {
		get { return LeanLocalization.GetTranslationText(key, key); }
	}
}
