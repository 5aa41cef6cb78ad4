/*
 * Fills the {0} placeholder of the "outdated_version_info" translation with the "play_store"
 * translation and closes on "close".
 */
using Lean.Localization;
using TMPro;
using UnityEngine;

public class WNewerVersionAvailable : MonoBehaviour {
    public TextMeshProUGUI descText;

    void Start() {
        string desc = LeanLocalization.GetTranslationText("play_store");
        desc = LeanLocalization.GetTranslationText("play_store");

        // The translation must hold exactly the {0} placeholder; a {1} would make string.Format
        // throw.
        descText.text = string.Format(LeanLocalization.GetTranslationText("outdated_version_info"), desc);
    }

    public void OnButtonClick(string btnName) {
        SoundManager.PlaySFX("button_click");
        switch (btnName) {
            case "close":
                Core.Instance.windowManager.CloseActiveWindow();
                break;
            case "update":

                break;
        }
    }
}
