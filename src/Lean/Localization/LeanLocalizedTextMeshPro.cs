using UnityEngine;
using TMPro;

namespace Lean.Localization
{
	/// <summary>This component allows you to set the text of the current TextMeshProUGUI component to the translation of the specified phrase.</summary>
	[ExecuteInEditMode]
	[DisallowMultipleComponent]
	[RequireComponent(typeof(TextMeshProUGUI))]
	public class LeanLocalizedTextMeshPro : LeanLocalizedBehaviour
	{
		[Tooltip("If PhraseName couldn't be found, this text will be used")]
		public string FallbackText;

		/// <summary>
		/// Only an empty FallbackText takes the component's current text, so a value set in the
		/// inspector wins.
		/// </summary>
		protected virtual void Awake()
		{
			if (string.IsNullOrEmpty(FallbackText) == true)
			{
				var text = GetComponent<TextMeshProUGUI>();
				FallbackText = text.text;
			}
		}

		public override void UpdateTranslation(LeanTranslation translation)
		{
			var text = GetComponent<TextMeshProUGUI>();

			// A null translation means the phrase wasn't found, so the fallback text is shown.
			if (translation != null)
			{
				text.SetText(translation.Text);
			}
			else
			{
				text.SetText(FallbackText);
			}
		}
	}
}
