/*
 * Clones a template button once per available language to build a language picker, colouring the
 * current language green and the rest yellow. Clicking another language swaps the two sprites,
 * switches and saves the language, logs an event and closes the window. The currentSelectedButton
 * field links the clicks: each click recolours the previous selection and takes its place. Escape
 * also closes the window, and the closed flag stops Update from closing it again.
 */
using Lean.Localization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WChangeLanguage : MonoBehaviour {
    public Button childButton;

    Button currentSelectedButton;

    bool closed;

    void Start() {
        foreach (string lang in LeanLocalization.CurrentLanguages) {
            // Clones share the template's parent, so they sit in the same layout as the template.
            Button langButton = Instantiate(childButton.gameObject, childButton.transform.parent).GetComponent<Button>();
            langButton.transform.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LeanLocalization.GetTranslationText("language_" + lang.ToLower());

            if (LeanLocalization.CurrentLanguage == lang) {
                langButton.GetComponent<Image>().sprite = Core.Instance.windowAtlas["green_button"];
                currentSelectedButton = langButton;
            }
            else {
                langButton.GetComponent<Image>().sprite = Core.Instance.windowAtlas["yellow_button"];
            }

            langButton.onClick.AddListener(delegate {
                // Clicking the language already in use does nothing: nothing is saved and the
                // window stays open.
                if (lang == LeanLocalization.CurrentLanguage) return;

                langButton.GetComponent<Image>().sprite = Core.Instance.windowAtlas["green_button"];
                currentSelectedButton.GetComponent<Image>().sprite = Core.Instance.windowAtlas["yellow_button"];
                currentSelectedButton = langButton;

                LeanLocalization.CurrentLanguage = lang;
                SaveManager.playerData.currentLanguage = LeanLocalization.CurrentLanguage;

                SaveManager.SaveGame();
                WrapperClass.LogEvent("Change Language", new Dictionary<string, object> { { "Value", lang } }, true);

                CloseButton();

                Core.Instance.localNotificationManager.SubscribeTopic("All");
            });
        }
        // The template is hidden only after every clone has been made, so the clones stay visible.
        childButton.gameObject.SetActive(false);
    }

    public void CloseButton() {
        closed = true;
        GetComponent<WindowController>().CloseWindow();
    }

    void Update() {
        if (closed) return;
        if(Input.GetKey(KeyCode.Escape)) {
            CloseButton();
        }       
    }
}
