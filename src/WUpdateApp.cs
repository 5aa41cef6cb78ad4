/*
 * Update prompt that links to the app's store page. It hides its close button when the remotely
 * configured min_version is newer than the running version, which makes the update mandatory.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WUpdateApp : MonoBehaviour
{
    public Button closeButton;
    public TextMeshProUGUI descText;

    private void Awake()
    {
        UpdateText(Lean.Localization.LeanLocalization.GetTranslationText("update_game_playstore"));
        // Falls back to the app's own version, which compares equal and leaves closing allowed.
        // With min_version 1.4.0 and app version 1.3.9 the comparison is positive, so close is
        // hidden.
        System.Version minVer = new System.Version(Core.Instance.remoteSettingsController.GetStringValue("min_version", Application.version));
        int response = minVer.CompareTo(new System.Version(Application.version));
        if (response > 0)
        {
            closeButton.gameObject.SetActive(false);
        }
    }

    public void UpdateText(string _text)
    {
        descText.text = _text;
    }

    public void OnButtonClick(string name)
    {
        switch (name)
        {
            case "update":
                Application.OpenURL("market://details?id=" + Application.identifier);
                break;
            case "close":
                GetComponent<WindowController>().CloseWindow();
                break;
        }
    }
}
