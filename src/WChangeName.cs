/*
 * Stores the trimmed input as the player's public name, refreshes the title scene text, then
 * closes the window. InitWithData must receive a bool, which decides whether closing goes on to
 * start play or to offer the connect window. After closing, when Firebase is initialized and
 * logged in, the new name is also sent to the backend.
 */
using FirebaseBackend;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class WChangeName : WindowBase {
    [SerializeField]
    TMP_InputField inputText;

    bool startOnClose;
    
    void Start() {
        inputText.ActivateInputField();
    }

    public override void InitWithData(object data) {
        // The unboxing cast fails at run time if data is null or not a bool.
        startOnClose = (bool) data;
    }

    /// <summary>
    /// Play starts at once when Firebase is not initialized, or when the user is logged in and
    /// linked to Facebook; otherwise the connect-info window opens instead.
    /// </summary>
    void CheckForFBLoginOffer() {
        if (FirebaseManager.IsInitialized) {
            if (FirebaseManager.Instance.Auth.IsLoggedIn && FirebaseManager.Instance.Auth.IsUserLinkedTo(AuthType.Facebook)) {
                GameObject.FindGameObjectWithTag("GameController").GetComponent<TitleSceneController>().OnButtonClicked("play");
            }
            else {
                Core.Instance.windowManager.ShowWindow("AllScene/WConnectInfo");
            }
        }
        else {
            GameObject.FindGameObjectWithTag("GameController").GetComponent<TitleSceneController>().OnButtonClicked("play");
        }
    }

    public void OnButtonClick(string name) {
        SoundManager.PlaySFX("button_click");
        switch (name) {
            case "ok":
                // A name of only whitespace is rejected and the window stays open.
                if (string.IsNullOrEmpty(inputText.text.Trim())) return;

                SaveManager.playerData.publicData.playerName = inputText.text.Trim();
                GameObject.FindGameObjectWithTag("GameController").GetComponent<TitleSceneController>().UpdateText();

                GetComponent<WindowController>().CloseWindow(true, true, () => {
                    if (startOnClose) {
                        CheckForFBLoginOffer();
                    }
                    if (FirebaseManager.IsInitialized && FirebaseManager.Instance.Auth.IsLoggedIn) {
                        FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object> { { "public/a", SaveManager.playerData.publicData.playerName } });
                    }
                });

                break;
            case "close":
                Core.Instance.windowManager.CloseActiveWindow();
                break;
        }
    }
}
