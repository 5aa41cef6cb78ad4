/*
 * Settings window that toggles persisted audio, fullscreen and cursor preferences, navigates to
 * other windows or scenes, and manages the Facebook connection. Each toggle follows the same
 * order: flip the flag on SaveManager.playerData, save, refresh its check image, then apply the
 * change to the running game. Facebook handling goes through FirebaseManager. Logging out signs
 * out, wipes the local save while keeping device preferences, and restarts at the title scene.
 * Connecting tries to link Facebook to the current account; on one specific error code it signs in
 * with Facebook instead and fills the local player data from the server copy before loading the
 * decor scene.
 */
using System;
using System.Collections.Generic;
using FirebaseBackend;
using Lean.Localization;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class WSettings : MonoBehaviour
{
    public GameObject fullscreen;
    public GameObject customCursor;
    public GameObject mainmenuButtonGO;
    public GameObject exitButtonGO;

    public GameObject facebookButton;
    public GameObject languageButton;

    public Image musicCheck;
    public Image soundCheck;
    public Image fullscreenCheck;
    public Image customCursorCheck;

    private void Start()
    {
        // Fullscreen and custom cursor options are offered only in desktop mode; elsewhere their
        // rows are hidden and their checks are not refreshed here.
        if (Core.Instance.desktopMode)
        {
            fullscreen.SetActive(true);
            customCursor.SetActive(true);
            UpdateFullScreenBtn();
            UpdateCursorBtn();
        }
        else
        {
            fullscreen.SetActive(false);
            customCursor.SetActive(false);
        }

        UpdateMusicBtn();
        UpdateSoundBtn();

        // Exactly one of the two buttons is visible: main menu outside the title scene, and exit
        // inside it.
        mainmenuButtonGO.SetActive(SceneManager.GetActiveScene().buildIndex != (int)SceneID.TitleScene);
        exitButtonGO.SetActive(SceneManager.GetActiveScene().buildIndex == (int)SceneID.TitleScene);

        UpdateFacebookButton();
        UpdateFullScreenBtn();
        UpdateLanguageButton();
    }

    public void OnButtonClick(string btnName)
    {
        SoundManager.PlaySFX("button_click");
        switch (btnName)
        {
            case "music":
                // Check images show the enabled state, so a muted flag hides the tick; see
                // UpdateMusicBtn and its siblings.
                SaveManager.playerData.muteMusic = !SaveManager.playerData.muteMusic;
                SaveManager.SaveGame(true, false, true);
                UpdateMusicBtn();
                SoundManager.MuteMusic(SaveManager.playerData.muteMusic);
                break;

            case "sound":
                SaveManager.playerData.muteSound = !SaveManager.playerData.muteSound;
                SaveManager.SaveGame(true, false, true);
                UpdateSoundBtn();
                SoundManager.MuteSFX(SaveManager.playerData.muteSound);
                break;

            case "fullscreen":
                // isWindowed is stored as the inverse of fullscreen, hence the negation when it is
                // applied.
                SaveManager.playerData.isWindowed = !SaveManager.playerData.isWindowed;
                SaveManager.SaveGame(true, false, true);
                UpdateFullScreenBtn();
                Utilities.setFullScreen(!SaveManager.playerData.isWindowed);
                break;

            case "cursor":
                SaveManager.playerData.disableCustomCursor = !SaveManager.playerData.disableCustomCursor;
                SaveManager.SaveGame(true, false, true);
                UpdateCursorBtn();

                // UpdateCursor takes no argument, so it is called only after the flag has been
                // flipped and saved.
                Core.Instance.UpdateCursor();
                break;

            case "mainmenu":
                // The main menu button loads the title scene directly, with no confirmation.
                Core.Instance.LoadScene(SceneID.TitleScene);
                break;
            case "reset":
                break;
            case "exit":
                // Quitting happens only inside the confirm callback passed to the dialog.
                Core.Instance.windowManager.ShowWindow("AllScene/WConfirmation", new WConfirmationData(LeanLocalization.GetTranslationText("exit_game"), LeanLocalization.GetTranslationText("confirm_exit"),
                    () => { Application.Quit(); }), true);
                break;
            case "credits":
                Core.Instance.windowManager.ShowWindow("AllScene/WCredits", null, true);
                break;
            case "contact":
                Core.Instance.ReportProblem();
                break;
            case "close":
                Core.Instance.windowManager.CloseActiveWindow();
                break;
            case "facebook":
                var currentUser = FirebaseManager.Instance.Auth.GetFirebaseUser();
                // Mirrors UpdateFacebookButton. A signed-in user already linked to Facebook is
                // offered logout behind a confirmation; anyone else goes to the connect flow.
                if (currentUser != null && FirebaseManager.Instance.Auth.IsUserLinkedTo(AuthType.Facebook))
                {
                    Core.Instance.windowManager.ShowWindow("AllScene/WConfirmation",
                        new WConfirmationData(LeanLocalization.GetTranslationText("logout_from_fb"),
                            LeanLocalization.GetTranslationText("facebook_logout_info"),
                            () => { LogOut(); }, null, "Logout", "Cancel"), true);
                }
                else
                {
                    LoginOrLinkWithFacebook();
                }
                break;
            case "language":
                GetComponent<WindowController>().CloseWindow();
                Core.Instance.windowManager.ShowWindow("Title/WChangeLanguage", null, true);
                break;
        }
    }

    /// <summary>
    /// Signs out, resets the local save to defaults while keeping device preferences (see
    /// ResetGame), then reloads the title scene.
    /// </summary>
    void LogOut()
    {
        FirebaseManager.Instance.Auth.SignOut();
        ResetGame();
        Core.Instance.LoadScene(SceneID.TitleScene, null, null, null, null, true, false);
    }

    /// <summary>
    /// Connects Facebook behind a modal loading window guarded by a 10-second timeout. The timer
    /// and the Firebase callbacks share two flags. timeOut is set when the timer fires first, and
    /// every later callback returns on seeing it. complete is set, and the timer removed, when a
    /// callback reaches an end state, after which the timer does nothing. Whichever happens first
    /// therefore decides the outcome.
    /// </summary>
    void LoginOrLinkWithFacebook()
    {
        var loadingWindow = Instantiate(Resources.Load<WLoading>("Windows/AllScene/WLoading"));
        loadingWindow.messageText.text = LeanLocalization.GetTranslationText("loading_txt");

        // This same controller is closed by every outcome, the timeout included.
        var controller = loadingWindow.GetComponent<WindowController>();
        Core.Instance.windowManager.ShowWindow(controller);

        bool timeOut = false;
        bool complete = false;

        // Example: if linking has not finished after 10 seconds, the loading window closes and a
        // request_timeout message is shown, and a link result arriving later is ignored.
        var timeOutId = FirebaseManager.Instance.SetTimeout(10f, () =>
        {
            if (complete)
                return;
            timeOut = true;
            controller.CloseWindow(true, true, () =>
            {
                Core.Instance.windowManager.ShowInfo(LeanLocalization.GetTranslationText("request_timeout"), LeanLocalization.GetTranslationText("timeout"),
                    LeanLocalization.GetTranslationText("ok"), () => { Core.Instance.windowManager.CloseActiveWindow(); },
                    null, null, null);
            });
        });

        FirebaseManager.Instance.Auth.LinkWithCredential(AuthType.Facebook, (res) =>
        {
            if (timeOut)
                return;
            // Only the first inner exception is examined, because both branches below end in the
            // return after them. If the collection is empty, nothing here ends the flow, and the
            // timeout closes the loading window.
            if (res.exceptions != null)
            {
                foreach (Exception e in res.exceptions.InnerExceptions)
                {
                    // On FirebaseException code 10 the flow stops linking and signs in with the
                    // Facebook credential instead, then pulls that session's player data from the
                    // server into the local save.
                    if (e is Firebase.FirebaseException && (e as Firebase.FirebaseException).ErrorCode == 10)
                    {
                        loadingWindow.messageText.text =
                            LeanLocalization.GetTranslationText("Retrieving_data");
                        FirebaseManager.Instance.Auth.SignInWithCredential(AuthType.Facebook, (res1) =>
                        {
                            if(timeOut)
                                return;
                            // A cancelled sign-in just closes the loading window, with no message.
                            if (res1.isCancelled)
                            {
                                complete = true;
                                FirebaseManager.Instance.RemoveTimeout(timeOutId);
                                controller.CloseWindow();
                            }
                            else if (res1.exceptions != null)
                            {
                                // A failed sign-in reports login_failed once the loading window
                                // has closed.
                                complete = true;
                                FirebaseManager.Instance.RemoveTimeout(timeOutId);
                                controller.CloseWindow(true, true, () =>
                                {
                                    Core.Instance.windowManager.ShowInfo(LeanLocalization.GetTranslationText("login_failed"),
                                        LeanLocalization.GetTranslationText("error"), LeanLocalization.GetTranslationText("ok"),
                                        () => { Core.Instance.windowManager.CloseActiveWindow(); },
                                        null, null, null);
                                });
                            }
                            else
                            {
                                // Reaching this point does not mark the flow complete: the timeout
                                // stays armed through the data fetch, and through the upload below
                                // when one is needed.
                                FirebaseManager.Instance.FetchPlayerDataFromServer((privateDataJSON, publicDataJSON,
                                    socialDataJSON, exception) =>
                                {
                                    if(timeOut)
                                        return;
                                    // A fetch error logs each inner exception and reports
                                    // failed_retrieving_data; no local data has been touched at
                                    // this point.
                                    if (exception != null)
                                    {
                                        complete = true;
                                        FirebaseManager.Instance.RemoveTimeout(timeOutId);
                                        foreach (var exep in exception.InnerExceptions)
                                        {
                                            Debug.Log(exep);
                                        }
                                        controller.CloseWindow();
                                        Core.Instance.windowManager.ShowInfo(LeanLocalization.GetTranslationText("failed_retrieving_data"),
                                            LeanLocalization.GetTranslationText("failed"), LeanLocalization.GetTranslationText("ok"),
                                            () => { Core.Instance.windowManager.CloseActiveWindow(); }, null, null, null);
                                    }
                                    else
                                    {
                                        // Save PlayerData
                                        Debug.Log("Fetch PlayerData Complete");
                                        // Ignore skips JSON fields the local classes lack. Replace
                                        // makes nested objects and collections get created anew
                                        // rather than merged into the existing ones, so the server
                                        // copy overrides local state.
                                        JsonSerializerSettings settings = new JsonSerializerSettings
                                        {
                                            MissingMemberHandling = MissingMemberHandling.Ignore,
                                            ObjectCreationHandling = ObjectCreationHandling.Replace,
                                            DateFormatHandling = DateFormatHandling.IsoDateFormat
                                        };

                                        // An empty private or public section sets shouldSyncData
                                        // so the local data is uploaded further down; an empty
                                        // social section does not. A parse failure is only logged,
                                        // and the flow continues.
                                        if (!string.IsNullOrEmpty(privateDataJSON))
                                        {
                                            try
                                            {
                                                JsonConvert.PopulateObject(privateDataJSON,
                                                    SaveManager.playerData.privateData, settings);
                                            }
                                            catch (Exception ex)
                                            {
                                                Debug.Log(ex);
                                            }
                                        }
                                        else 
                                        {
                                            SaveManager.shouldSyncData = true;
                                        }

                                        if (!string.IsNullOrEmpty(publicDataJSON))
                                        {
                                            try
                                            {
                                                JsonConvert.PopulateObject(publicDataJSON,
                                                    SaveManager.playerData.publicData, settings);
                                            }
                                            catch (Exception ex)
                                            {
                                                Debug.Log(ex);
                                            }
                                        }
                                        else 
                                        {
                                            SaveManager.shouldSyncData = true;
                                        }

                                        if (!string.IsNullOrEmpty(socialDataJSON))
                                        {
                                            try
                                            {
                                                JsonConvert.PopulateObject(socialDataJSON,
                                                    SaveManager.playerData.socialData, settings);
                                            }
                                            catch (Exception ex)
                                            {
                                                Debug.Log(ex);
                                            }
                                        }

                                        // Same post-load steps as ResetGame: the three managers
                                        // are re-initialised once the new player data is in place.
                                        SaveManager.ModifyLoadedVariables(SaveManager.playerData);
                                        Core.Instance.ReInitTournamentManager();
                                        Core.Instance.ReInitMailManager();
                                        Core.Instance.ReInitFriendManager();

                                        // The flag is cleared before all three sections are
                                        // uploaded in full. With a sync, the scene change waits
                                        // for the upload result; without one, it happens at once.
                                        if (SaveManager.shouldSyncData)
                                        {
                                            SaveManager.shouldSyncData = false;
                                            FirebaseManager.Instance
                                                .UpdatePlayerDataRaw(new Dictionary<string, string>
                                                {
                                                    {"private/",JsonConvert.SerializeObject(SaveManager.playerData.privateData)},
                                                    {"public/",JsonConvert.SerializeObject(SaveManager.playerData.publicData)},
                                                    {"social/",JsonConvert.SerializeObject(SaveManager.playerData.socialData)},
                                                },fe =>
                                                {
                                                    if(timeOut)
                                                        return;
                                                    complete = true;
                                                    FirebaseManager.Instance.RemoveTimeout(timeOutId);
                                                    if (fe == null)
                                                    {
                                                        // needToShowLoginInfo is set to 2 on both success
                                                        // paths before the decor scene loads.
                                                        SaveManager.playerData.needToShowLoginInfo = 2;
                                                        SaveManager.SaveGame(true, false, true);
                                                        controller.CloseWindow(true, true, () =>
                                                        {
                                                            Core.Instance.LoadScene(SceneID.DecorScene,
                                                                null, null, null, null, true, false);
                                                        });
                                                    }
                                                    else
                                                    {
                                                        // On upload failure, the local data stays populated
                                                        // but the scene is not reloaded.
                                                        controller.CloseWindow();
                                                        Core.Instance.windowManager.ShowInfo(LeanLocalization.GetTranslationText("failed_retrieving_data"),
                                                            LeanLocalization.GetTranslationText("failed"), LeanLocalization.GetTranslationText("ok"),
                                                            () => { Core.Instance.windowManager.CloseActiveWindow(); }, null, null, null);
                                                    }
                                                }, false, true);
                                        }
                                        else
                                        {
                                            complete = true;
                                            FirebaseManager.Instance.RemoveTimeout(timeOutId);
                                            SaveManager.playerData.needToShowLoginInfo = 2;
                                            SaveManager.SaveGame(true, false, true);
                                            controller.CloseWindow(true, true, () =>
                                            {
                                                Core.Instance.LoadScene(SceneID.DecorScene,
                                                    null, null, null, null, true, false);
                                            });
                                        }
                                    }
                                });
                            }
                        });
                    }
                    else
                    {
                        // Any other link error closes the loading window and shows the exception
                        // message.
                        complete = true;
                        FirebaseManager.Instance.RemoveTimeout(timeOutId);
                        controller.CloseWindow(true, true, () =>
                        {
                            Core.Instance.windowManager.ShowInfo(LeanLocalization.GetTranslationText("error") + ": " + e.Message,
                                LeanLocalization.GetTranslationText("error"), LeanLocalization.GetTranslationText("ok"),
                                () => { Core.Instance.windowManager.CloseActiveWindow(); }, null, null, null);
                        });
                    }
                    return;
                }
            }
            else if (res.isCancelled)
            {
                complete = true;
                FirebaseManager.Instance.RemoveTimeout(timeOutId);
                controller.CloseWindow();
            }
            else
            {
                // Successful link: the Facebook user id is taken from the Facebook SDK's current
                // access token. The full player data is then uploaded with no result callback, so
                // upload errors are not reported here.
                complete = true;
                FirebaseManager.Instance.RemoveTimeout(timeOutId);
                Debug.Log("Linked with facebook " + res.result.DisplayName);
                SaveManager.playerData.publicData.facebookId = Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
                SaveManager.SaveGame(true, false, true);
                FirebaseManager.Instance.SendConnectingFacebookGift();
                FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>
                {
                    {"private/",JsonConvert.SerializeObject(SaveManager.playerData.privateData)},
                    {"public/",JsonConvert.SerializeObject(SaveManager.playerData.publicData)},
                    {"social/",JsonConvert.SerializeObject(SaveManager.playerData.socialData)},
                }, null, false, true);
                // The button label is refreshed only after the loading window has closed, so it
                // reads logout before the linked-account window appears.
                controller.CloseWindow(true, true, () =>
                {
                    UpdateFacebookButton();
                    Core.Instance.windowManager.ShowLinkedFacebookAccountWindow();
                });
            }
        });
    }

    /// <summary>
    /// Wipes the local save and starts again from SaveManager.LoadGame. Only the four device
    /// preferences (music, sound, windowed and cursor) carry over; they are read before the delete
    /// and written back before the final save.
    /// </summary>
    public void ResetGame()
    {
        var isMuteMusic = SaveManager.playerData.muteMusic;
        var isMuteSound = SaveManager.playerData.muteSound;
        var isWindowed = SaveManager.playerData.isWindowed;
        var isDisabledCustomCursor = SaveManager.playerData.disableCustomCursor;
        SaveManager.DeleteSaveGame("playerData");
        SaveManager.Init(SaveManager.LoadGame());
        SaveManager.playerData.muteMusic = isMuteMusic;
        SaveManager.playerData.muteSound = isMuteSound;
        SaveManager.playerData.isWindowed = isWindowed;
        SaveManager.playerData.disableCustomCursor = isDisabledCustomCursor;
        Core.Instance.ReInitTournamentManager();
        Core.Instance.ReInitMailManager();
        Core.Instance.ReInitFriendManager();
        // Saving last writes the restored preferences together with the fresh data.
        SaveManager.SaveGame(true, false, true);
    }

    /// <summary>
    /// The button is hidden unless Firebase is initialised and a user is logged in. Its label then
    /// reads logout when the account is linked to Facebook and connect otherwise, matching the two
    /// branches of the facebook button case.
    /// </summary>
    public void UpdateFacebookButton()
    {
        if (!FirebaseManager.IsInitialized || !FirebaseManager.Instance.Auth.IsLoggedIn)
        {
            facebookButton.gameObject.SetActive(false);
        }
        else
        {
            facebookButton.gameObject.SetActive(true);
            if (FirebaseManager.Instance.Auth.IsUserLinkedTo(AuthType.Facebook))
            {
                facebookButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LeanLocalization.GetTranslationText("logout");
            }
            else
            {
                facebookButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LeanLocalization.GetTranslationText("connect");
            }
        }
    }

    /// <summary>
    /// These four helpers show a tick for the enabled state, so each one negates a flag that stores
    /// the disabled state.
    /// </summary>
    public void UpdateMusicBtn()
    {
        musicCheck.gameObject.SetActive(!SaveManager.playerData.muteMusic);
    }

    public void UpdateSoundBtn()
    {
        soundCheck.gameObject.SetActive(!SaveManager.playerData.muteSound);
    }

    public void UpdateFullScreenBtn()
    {
        fullscreenCheck.gameObject.SetActive(!SaveManager.playerData.isWindowed);
    }

    public void UpdateCursorBtn()
    {
        customCursorCheck.gameObject.SetActive(!SaveManager.playerData.disableCustomCursor);
    }

    public void UpdateLanguageButton()
    {
        languageButton.SetActive(true);
        // The label key is built from the current language name; for example, English becomes
        // language_english.
        languageButton.GetComponentInChildren<TMPro.TextMeshProUGUI>().text = LeanLocalization.GetTranslationText("language_" +
            LeanLocalization.CurrentLanguage.ToLower());
    }
}
