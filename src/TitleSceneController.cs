/*
 * Runs the title screen: it greets the player by saved name or a localized guest label, shows or
 * hides the Facebook button, and routes UI button presses by string key. The play and login
 * actions both end in LoadDecorScene. That coroutine hides the UI, runs a camera animation and
 * lets Core switch to the decor scene once the animations have finished and a readiness check
 * supplied by the caller passes. CheckAndLoadDecor, LoadData and the login branch race network
 * callbacks against FirebaseManager timeouts. They share captured local flags, so whichever side
 * finishes first wins and the later side returns early. Server player data is merged into
 * SaveManager.playerData, and local sections are pushed back to the server when their server copy
 * is empty.
 */
using Firebase.Auth;
using FirebaseBackend;
using Lean.Localization;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unity drives this component through Awake, OnEnable, Start and Update. OnButtonClicked takes a
/// string key matched against fixed case labels, and a key with no matching case only plays the
/// click sound.
/// </summary>
public class TitleSceneController : MonoBehaviour
{
    /// <summary>
    /// UpdateFacebookButton turns facebookButton on or off from the Firebase login and link state.
    /// </summary>
    public Button changeNameButton, facebookButton;
    /// <summary>
    /// Receives the greeting built by UpdateText, which runs at start and again on every language
    /// change.
    /// </summary>
    public TextMeshProUGUI playerNameText;
    /// <summary>
    /// Set once in Awake to "v " followed by the build's version string.
    /// </summary>
    public TextMeshProUGUI versionText;
    /// <summary>
    /// The animator must have states named "UI Animation" and "Hide UI Animation". LoadDecorScene
    /// polls layer 0 of this animator to know when the hide animation has finished.
    /// </summary>
    public Animator uiAnimator;
    /// <summary>
    /// The legacy Animation must hold a clip named "TitleScreenToDecor". The decor scene is not
    /// allowed to proceed while this animation is still playing.
    /// </summary>
    public Animation cameraAnimation;
    /// <summary>
    /// UpdateLanguageButton activates this object and writes the localized current language name
    /// into its child text.
    /// </summary>
    public GameObject languageButton;
    /// <summary>
    /// When this is true, the next UpdateText call acts like a play button click and then resets
    /// the flag to false, so the flag fires at most once.
    /// </summary>
    public bool autoPressStartIfChangeName;
    /// <summary>
    /// Player name as it was when this component woke up. After a successful data load, LoadData
    /// compares it with the current name and uploads the name under "public/a" only if it changed
    /// during this visit.
    /// </summary>
    private string initialName;

    private void Awake()
    {
        // Awake runs before Start and before any button press, so this snapshot comes before any
        // login flow can overwrite the name.
        initialName = SaveManager.playerData.publicData.playerName;
        versionText.text = "v " + Application.version;
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled or destroyed title screen no longer
        // receives language change events.
        LeanLocalization.OnLocalizationChanged += OnLocalizationChange;
    }

    private void OnDisable()
    {
        LeanLocalization.OnLocalizationChanged -= OnLocalizationChange;
    }

    private void OnLocalizationChange()
    {
        // A language switch changes both the "hello_txt" prefix and the guest label, so the whole
        // greeting is rebuilt.
        UpdateText();
    }

    void Start()
    {
        // Each testing flag is checked on its own, so any mix of the three singletons can start in
        // testing mode before the UI text and animation are set up.
        if (WeeklyEvent.TESTING_MODE)
        {
            WeeklyEvent.Instance.InitTestingMode();
        }
        if (LevelOfTheDay.TESTING_MODE)
        {
            LevelOfTheDay.Instance.InitTestingMode();
        }
        if (MovesCollector.TESTING_MODE)
        {
            MovesCollector.Instance.InitTestingMode();
        }
        UpdateText();
        UpdateFacebookButton();
        // Plays the intro UI animation. LoadDecorScene later replaces it with "Hide UI Animation"
        // on the same animator.
        uiAnimator.Play("UI Animation");
    }

    /// <summary>
    /// Also called from the login timeout callback, which can run long after this screen was shown.
    /// For that reason the method checks first whether the component and the scene are still
    /// current.
    /// </summary>
    void UpdateFacebookButton()
    {
        // Unity overloads == so that a destroyed component compares equal to null. This return
        // avoids touching facebookButton after the object is gone.
        if (this == null)
        {
            return;
        }
        // The button exists only on the title scene. If a timeout fires after the scene changed,
        // the method does nothing.
        if (SceneManager.GetActiveScene().buildIndex != (int)SceneID.TitleScene)
        {
            return;
        }
        
        // The button is hidden when Firebase is not initialized, or when the user is logged in and
        // already linked to Facebook. It is shown for a logged-out user and for a logged-in user
        // without a Facebook link.
        if (!FirebaseManager.IsInitialized || (FirebaseManager.Instance.Auth.IsLoggedIn && FirebaseManager.Instance.Auth.IsUserLinkedTo(AuthType.Facebook)))
        {
            facebookButton.gameObject.SetActive(false);
        }
        else
        {
            facebookButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Builds the greeting as the "hello_txt" translation, a space, the saved name or the "guest"
    /// translation, and "!". With an empty name it reads as the hello text followed by the guest
    /// label and "!".
    /// </summary>
    public void UpdateText()
    {
        string helloString = LeanLocalization.GetTranslationText("hello_txt") + " ";
        if(string.IsNullOrEmpty(SaveManager.playerData.publicData.playerName))
        {
            helloString += LeanLocalization.GetTranslationText("guest");
        }
        else
        {
            helloString += SaveManager.playerData.publicData.playerName;
        }

        // SetText replaces the full label each time, so repeated calls never stack greetings.
        playerNameText.GetComponent<TextMeshProUGUI>().SetText(helloString + "!");

        // Lets a name change finish by starting the game. OnButtonClicked("play") now sees a
        // non-empty name and goes on to the loading path.
        if(autoPressStartIfChangeName)
        {
            OnButtonClicked("play");
        }
        // The flag is cleared even when it was already false, so a single UpdateText call uses it
        // up.
        autoPressStartIfChangeName = false;
    }

    public void UpdateLanguageButton()
    {
        languageButton.SetActive(true);
        // The lookup key is "language_" plus the lowercased current language name. For example, a
        // current language of "English" looks up "language_english".
        languageButton.GetComponentInChildren<TextMeshProUGUI>().text = LeanLocalization.GetTranslationText("language_" + LeanLocalization.CurrentLanguage.ToLower());
    }

    /// <summary>
    /// Every key, including the ones with empty cases, first plays the button click sound.
    /// </summary>
    public void OnButtonClicked(string btnName)
    {
        SoundManager.PlaySFX(SoundLibrary.SFXSound.button_click.ToString());
        switch (btnName)
        {
            case "play":
                // With no saved name, play opens the change-name window with true as the second
                // argument, while the change_name key passes false. Either way, no scene load
                // starts from here.
                if(string.IsNullOrEmpty(SaveManager.playerData.publicData.playerName))
                {
                    Core.Instance.windowManager.ShowWindow("Title/WChangeName", true);
                }
                else
                {
                    // A logged-in user already linked to Facebook goes straight to loading through
                    // CheckAndLoadDecor.
                    if (FirebaseManager.IsInitialized && FirebaseManager.Instance.Auth.IsLoggedIn && FirebaseManager.Instance.Auth.IsUserLinkedTo(AuthType.Facebook))
                    {
                        CheckAndLoadDecor();
                    }
                    else
                    {
                        // An initialized Firebase without a Facebook link (logged out or logged in
                        // without a link) opens WConnectInfo instead of loading. Without Firebase,
                        // play still falls through to CheckAndLoadDecor.
                        if (FirebaseManager.IsInitialized)
                        {
                            Core.Instance.windowManager.ShowWindow("AllScene/WConnectInfo");
                        }
                        else
                        {
                            CheckAndLoadDecor();
                        }
                    }
                }
                break;
            case "change_name":
                // The same window as the nameless play path, but with false as the second
                // argument.
                Core.Instance.windowManager.ShowWindow("Title/WChangeName", false);
                break;
            case "moregames":
                break;
            case "leaderboard":
                break;
            case "achievement":
                break;
            case "settings":
                // Settings is also reachable through the Escape key in Update when no window is
                // open.
                Core.Instance.windowManager.ShowWindow("AllScene/WSettings");
                break;
            case "language":
                Core.Instance.windowManager.ShowWindow("Title/WChangeLanguage");
                break;
            // Facebook login has three routes. A logged-in unlinked user links the Facebook
            // credential. A logged-in linked user just loads. A logged-out user signs in with the
            // Facebook credential. Every asynchronous route shares one loading window and one 10
            // second timeout.
            case "login":
                Core core = Core.Instance;

                // Declared before the lambdas that capture it, so ShowInfo's return value is
                // already stored when the user presses OK and the callback closes that same
                // window.
                WInfo wInfo = null;

                // A fresh loading window is created from Resources on each login press. Its
                // WindowController is the handle every outcome uses to close it.
                WLoading loadingWindow = UnityEngine.Object.Instantiate(Resources.Load<WLoading>("Windows/AllScene/WLoading"));
                WindowController controller = loadingWindow.GetComponent<WindowController>();

                // Both flags are captured by every callback below. The first finisher sets its own
                // flag: complete on a result, timeOut on expiry. The other side checks that flag
                // and returns, so only one outcome is shown.
                bool timeOut = false;
                bool complete = false;

                core.windowManager.ShowWindow(controller);

                // After 10 seconds, unless a result already set complete, the method refreshes the
                // Facebook button, marks timeOut, closes the loading window, and then shows the
                // localized timeout message.
                string timeOutId = FirebaseManager.Instance.SetTimeout(10, () =>
                {
                    if (complete)
                    {
                        return;
                    }
                    UpdateFacebookButton();
                    timeOut = true;

                    // The loading window may already be destroyed by then. Unity's null check
                    // prevents calling CloseWindow on it.
                    if (controller != null)
                    {

                        controller.CloseWindow(true, true, () =>
                         {
                             core.windowManager.ShowInfo(LeanLocalization.GetTranslationText("request_timeout"), LeanLocalization.GetTranslationText("timeout"), LeanLocalization.GetTranslationText("ok"), () =>
                             {
                                 core.windowManager.CloseActiveWindow();
                             });
                         }
                     );
                    }
                });


                if (FirebaseManager.Instance.Auth.IsLoggedIn)
                {
                    if (!FirebaseManager.Instance.Auth.IsUserLinkedTo(AuthType.Facebook))
                    {
                        // Linking keeps the current Firebase user and attaches the Facebook
                        // credential to it. Success continues with the user's existing data.
                        FirebaseManager.Instance.Auth.LinkWithCredential(AuthType.Facebook, (RequestResult<FirebaseUser> res) =>
                         {
                             if (timeOut)
                             {
                                 return;
                             }

                             // Errors are checked before cancellation, so a result carrying
                             // exceptions never reaches the cancelled or success branches.
                             if (res.exceptions != null)
                             {
                                 // Both branches inside the loop return, so only the first inner
                                 // exception decides the outcome.
                                 foreach (Exception e in res.exceptions.InnerExceptions)
                                 {
                                     // An error code of 10 switches to signing in with the
                                     // Facebook credential instead of linking. The loading window
                                     // stays open, its message changes, and the same timeout keeps
                                     // running.
                                     if (e is Firebase.FirebaseException && (e as Firebase.FirebaseException).ErrorCode == 10)
                                     {
                                         loadingWindow.messageText.text = LeanLocalization.GetTranslationText("retrieving_data");
                                         FirebaseManager.Instance.Auth.SignInWithCredential(AuthType.Facebook, (RequestResult<FirebaseUser> res1) =>
                                         {
                                             if (timeOut)
                                             {
                                                 return;
                                             }
                                             // A cancelled sign-in closes the loading window
                                             // without any message.
                                             if (res1.isCancelled)
                                             {
                                                 complete = true;
                                                 FirebaseManager.Instance.RemoveTimeout(timeOutId);
                                                 controller.CloseWindow();
                                             }
                                             else
                                             {
                                                 // A failed sign-in closes the loading window, then
                                                 // shows the localized login failure info.
                                                 if (res1.exceptions != null)
                                                 {
                                                     complete = true;
                                                     FirebaseManager.Instance.RemoveTimeout(timeOutId);
                                                     controller.CloseWindow(true, true, () =>
                                                     {
                                                         core.windowManager.ShowInfo(LeanLocalization.GetTranslationText("login_failed"), LeanLocalization.GetTranslationText("error"), LeanLocalization.GetTranslationText("ok"), () =>
                                                         {
                                                             core.windowManager.CloseActiveWindow();
                                                         });

                                                     });
                                                 }
                                                 else
                                                 {
                                                     // After switching users, the player data is
                                                     // downloaded in full, as three JSON strings for the
                                                     // private, public and social sections.
                                                     FirebaseManager.Instance.FetchPlayerDataFromServer((string privateDataJSON, string publicDataJSON, string socialDataJSON, AggregateException exception) =>
                                                     {
                                                         if (timeOut)
                                                         {
                                                             return;
                                                         }
                                                         // A fetch error is logged per inner exception. The
                                                         // loading window closes and an info window reports
                                                         // that retrieving data failed.
                                                         if (exception != null)
                                                         {
                                                             complete = true;
                                                             FirebaseManager.Instance.RemoveTimeout(timeOutId);
                                                             foreach (Exception ex in exception.InnerExceptions)
                                                             {
                                                                 Debug.Log(ex);
                                                             }
                                                             controller.CloseWindow();
                                                             core.windowManager.ShowInfo(LeanLocalization.GetTranslationText("failed_retrieving_data"), LeanLocalization.GetTranslationText("failed"), LeanLocalization.GetTranslationText("ok"), () =>
                                                                    {
                                                                        core.windowManager.CloseActiveWindow();

                                                                    });
                                                         }
                                                         else
                                                         {
                                                             Debug.Log("Fetch PlayerData Complete");
                                                             // Ignore skips JSON members that have no matching
                                                             // property instead of throwing. Replace makes
                                                             // PopulateObject create new collections and objects
                                                             // rather than adding into the existing ones, so
                                                             // local default entries are not mixed with server
                                                             // entries.
                                                             JsonSerializerSettings jsonSettings = new JsonSerializerSettings()
                                                             {
                                                                 MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore,
                                                                 ObjectCreationHandling = ObjectCreationHandling.Replace,
                                                                 DateFormatHandling = DateFormatHandling.IsoDateFormat
                                                             };

                                                             // An empty private section means the server has
                                                             // none. The local copy is kept and shouldSyncData is
                                                             // set so it is uploaded below.
                                                             if (!string.IsNullOrEmpty(privateDataJSON))
                                                             {
                                                                 try
                                                                 {
                                                                     // A malformed section is only logged. The other
                                                                     // sections are still applied, and the flow
                                                                     // continues.
                                                                     JsonConvert.PopulateObject(privateDataJSON, SaveManager.playerData.privateData, jsonSettings);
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


                                                             // Handle deserialization errors
                                                             if (!string.IsNullOrEmpty(publicDataJSON))
                                                             {
                                                                 try
                                                                 {
                                                                     JsonConvert.PopulateObject(publicDataJSON, SaveManager.playerData.publicData, jsonSettings);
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


                                                             // Unlike the private and public sections, an empty
                                                             // social section does not set shouldSyncData.
                                                             if (!string.IsNullOrEmpty(socialDataJSON))
                                                             {
                                                                 try
                                                                 {
                                                                     JsonConvert.PopulateObject(socialDataJSON, SaveManager.playerData.socialData, jsonSettings);
                                                                 }
                                                                 catch (Exception ex)
                                                                 {
                                                                     Debug.Log(ex);
                                                                 }
                                                             }

                                                             // Runs once, after all three sections are merged, so
                                                             // it sees the combined data.
                                                             SaveManager.ModifyLoadedVariables(SaveManager.playerData);

                                                             // The mail and friends managers are initialized only
                                                             // after the merged data is in place.
                                                             Core.Instance.mailManager.Init();
                                                             Core.Instance.friendsManager.Init();

                                                             SaveManager.playerDataFetched = true;

                                                             // Called after the merge and before any upload of
                                                             // the merged sections.
                                                             FirebaseManager.Instance.ClearPendingData();

                                                             // Each section is uploaded whole, serialized under
                                                             // the keys "private/", "public/" and "social/".
                                                             if (SaveManager.shouldSyncData)
                                                             {
                                                                 // The flag is cleared before the upload starts, so a
                                                                 // failed upload does not leave it set on this path.
                                                                 SaveManager.shouldSyncData = false;

                                                                 FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>()
                                                                {
                                                                    {"private/",JsonConvert.SerializeObject(SaveManager.playerData.privateData) },
                                                                    {"public/",JsonConvert.SerializeObject(SaveManager.playerData.publicData) },
                                                                    {"social/",JsonConvert.SerializeObject(SaveManager.playerData.socialData) }

                                                                }, (AggregateException ag) =>
                                                                {
                                                                    // If the 10 second timeout already fired, the upload
                                                                    // result is ignored because the timeout message is
                                                                    // showing.
                                                                    if (timeOut)
                                                                    {
                                                                        return;
                                                                    }

                                                                    complete = true;
                                                                    FirebaseManager.Instance.RemoveTimeout(timeOutId);
                                                                    if (ag == null)
                                                                    {
                                                                        // This sign-in path always stores 2, while a fresh
                                                                        // link stores 1. The game is then saved with this
                                                                        // value.
                                                                        SaveManager.playerData.needToShowLoginInfo = 2;
                                                                        SaveManager.SaveGame(true, false, true);

                                                                        // The decor load starts only after the loading
                                                                        // window's close has completed.
                                                                        controller.CloseWindow(true, true, () =>
                                                                        {
                                                                            StartCoroutine(LoadDecorScene());
                                                                        });
                                                                    }
                                                                    else
                                                                    {
                                                                        // A failed upload closes the loading window without
                                                                        // animation and shows the retrieval failure info. No
                                                                        // scene load happens.
                                                                        controller.CloseWindow();
                                                                        core.windowManager.ShowInfo(LeanLocalization.GetTranslationText("failed_retrieving_data"), LeanLocalization.GetTranslationText("failed"), LeanLocalization.GetTranslationText("ok"), () =>
                                                                        {
                                                                            core.windowManager.CloseActiveWindow();
                                                                        });
                                                                    }
                                                                });
                                                             }
                                                             else
                                                             {
                                                                 // With nothing to upload, the flow finishes at once:
                                                                 // it stops the timeout, stores 2, saves, and loads
                                                                 // the decor scene.
                                                                 complete = true;
                                                                 FirebaseManager.Instance.RemoveTimeout(timeOutId);

                                                                 SaveManager.playerData.needToShowLoginInfo = 2;
                                                                 SaveManager.SaveGame(true, false, true);

                                                                 controller.CloseWindow(true, true, () =>
                                                                {
                                                                    StartCoroutine(LoadDecorScene());
                                                                });

                                                             }
                                                         }
                                                     });
                                                 }

                                             }
                                         });
                                         // Leaves the foreach and the link callback. The sign-in
                                         // above continues on its own callback.
                                         return;
                                     }
                                     else
                                     {
                                         // Any other link error ends the flow, and its message
                                         // text is shown after the localized "error" label.
                                         complete = true;
                                         FirebaseManager.Instance.RemoveTimeout(timeOutId);

                                         controller.CloseWindow(true, true, () =>
                                        {
                                            core.windowManager.ShowInfo(LeanLocalization.GetTranslationText("error") + ": " + e.Message, LeanLocalization.GetTranslationText("error"), LeanLocalization.GetTranslationText("ok"), () =>
                                            {
                                                core.windowManager.CloseActiveWindow();
                                            });
                                        });
                                         return;
                                     }
                                 }
                             }
                             else if (res.isCancelled)
                             {
                                 // A cancelled link closes the loading window silently and stops
                                 // the timeout.
                                 complete = true;
                                 FirebaseManager.Instance.RemoveTimeout(timeOutId);
                                 controller.CloseWindow();
                             }
                             else
                             {
                                 Debug.Log("Linked with facebook " + res.result.DisplayName);
                                 // The Facebook user id is read from the SDK's current access
                                 // token, which the link just used.
                                 SaveManager.playerData.publicData.facebookId = Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
                                 // A fresh link stores 1 and saves. It then requests the Facebook
                                 // connection gift from the server.
                                 SaveManager.playerData.needToShowLoginInfo = 1;
                                 SaveManager.SaveGame(true, false, true);
                                 FirebaseManager.Instance.SendConnectingFacebookGift();
                                 // LoadData has its own 5 second limit and calls back either way.
                                 // The decor scene loads after the loading window closes, unless
                                 // the 10 second login timeout won first.
                                 StartCoroutine(LoadData(() =>
                                {
                                    if (timeOut)
                                    {
                                        return;
                                    }

                                    complete = true;
                                    FirebaseManager.Instance.RemoveTimeout(timeOutId);
                                    controller.CloseWindow(true, true, () =>
                                    {
                                        StartCoroutine(LoadDecorScene());
                                    });
                                }));
                             }
                         });
                    }
                    else
                    {
                        // Already linked: the method goes straight to CheckAndLoadDecor.
                        CheckAndLoadDecor();
                    }
                }
                else
                {
                    Debug.Log("Sign in with facebook credential");
                    // Logged out: signing in with the Facebook credential makes the Facebook
                    // account the current Firebase user.
                    FirebaseManager.Instance.Auth.SignInWithCredential(AuthType.Facebook, (RequestResult<FirebaseUser> res) =>
                    {
                        if (timeOut)
                        {
                            return;
                        }

                        Debug.Log("Sign in with facebook complete");
                        string displayName = null;

                        // The loading window closes first. Because the loop returns on its first
                        // pass, only the first inner exception's message is shown.
                        if (res.exceptions != null)
                        {
                            complete = true;
                            FirebaseManager.Instance.RemoveTimeout(timeOutId);
                            controller.CloseWindow();
                            // Firebase exceptions are aggregated. Check the exceptions found.
                            for (int i = 0; i < res.exceptions.InnerExceptions.Count; i++)
                            {
                                // The OK callback closes this info window through its own
                                // WindowController, using the wInfo captured above.
                                wInfo = core.windowManager.ShowInfo(LeanLocalization.GetTranslationText("failed") + " : " + res.exceptions.InnerExceptions[i].Message, LeanLocalization.GetTranslationText("failed"), LeanLocalization.GetTranslationText("ok"), () =>
                                {
                                    wInfo.GetComponent<WindowController>().CloseWindow();
                                });
                                return;
                            }
                        }
                        else if (res.isCancelled)
                        {
                            // A cancelled sign-in closes the loading window without a message.
                            complete = true;
                            FirebaseManager.Instance.RemoveTimeout(timeOutId);

                            controller.CloseWindow();
                        }
                        else
                        {
                            Debug.Log("Logged in with facebook " + res.result.DisplayName);

                            // The Facebook display name fills only an empty local name. The public
                            // section merged below may still replace it with the server's value.
                            if (string.IsNullOrEmpty(SaveManager.playerData.publicData.playerName))
                            {
                                SaveManager.playerData.publicData.playerName = res.result.DisplayName;
                            }

                            displayName = res.result.DisplayName;

                            // The signed-in account's data is downloaded and merged into
                            // playerData with the same rules as the link-error path.
                            FirebaseManager.Instance.FetchPlayerDataFromServer((string privateDataJSON, string publicDataJSON, string socialDataJSON, AggregateException exception) =>
                            {
                                if (timeOut)
                                {
                                    return;
                                }

                                // On a fetch error, each inner exception is logged, the timeout
                                // stops, and a failure info window replaces the loading window.
                                if (exception != null)
                                {
                                    foreach (Exception e in exception.InnerExceptions)
                                    {
                                        Debug.Log(e);
                                    }
                                    complete = true;
                                    FirebaseManager.Instance.RemoveTimeout(timeOutId);
                                    controller.CloseWindow();
                                    wInfo = core.windowManager.ShowInfo(LeanLocalization.GetTranslationText("failed"), LeanLocalization.GetTranslationText("failed_retrieving_data"), LeanLocalization.GetTranslationText("ok"), () =>
                                    {
                                        wInfo.GetComponent<WindowController>().CloseWindow();

                                    });
                                }
                                else
                                {
                                    Debug.Log("Fetch PlayerData Complete");
                                    JsonSerializerSettings jsonSettings = new JsonSerializerSettings()
                                    {
                                        MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore,
                                        ObjectCreationHandling = ObjectCreationHandling.Replace,
                                        DateFormatHandling = DateFormatHandling.IsoDateFormat
                                    };

                                    if (!string.IsNullOrEmpty(privateDataJSON))
                                    {
                                        try
                                        {
                                            JsonConvert.PopulateObject(privateDataJSON, SaveManager.playerData.privateData, jsonSettings);
                                        }
                                        catch (Exception e)
                                        {
                                            Debug.Log(e);
                                        }
                                    }
                                    else
                                    {
                                        SaveManager.shouldSyncData = true;
                                    }


                                    // Handle deserialization errors
                                    if (!string.IsNullOrEmpty(publicDataJSON))
                                    {
                                        try
                                        {
                                            JsonConvert.PopulateObject(publicDataJSON, SaveManager.playerData.publicData, jsonSettings);
                                        }
                                        catch (Exception e)
                                        {
                                            Debug.Log(e);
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
                                            JsonConvert.PopulateObject(socialDataJSON, SaveManager.playerData.socialData, jsonSettings);
                                        }
                                        catch (Exception e)
                                        {
                                            Debug.Log(e);
                                        }
                                    }

                                    // Runs once, after the three sections are merged.
                                    SaveManager.ModifyLoadedVariables(SaveManager.playerData);

                                    Core.Instance.mailManager.Init();
                                    Core.Instance.friendsManager.Init();

                                    SaveManager.playerDataFetched = true;

                                    FirebaseManager.Instance.ClearPendingData();

                                    Debug.Log("Current user facebook id " + SaveManager.playerData.publicData.facebookId);
                                    bool justConnectedToFacebook = false;
                                    // An empty facebookId after the merge means neither the local
                                    // data nor the server data held one. The id is stored, saved
                                    // and rewarded once.
                                    if (string.IsNullOrEmpty(SaveManager.playerData.publicData.facebookId))
                                    {
                                        justConnectedToFacebook = true;
                                        SaveManager.playerData.publicData.facebookId = Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
                                        SaveManager.SaveGame(true, false, true);
                                        FirebaseManager.Instance.SendConnectingFacebookGift();
                                    }

                                    // Uploads all three sections when a private or public section
                                    // was missing on the server.
                                    if (SaveManager.shouldSyncData)
                                    {

                                        FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>()
                                    {
                                        {"private/",JsonConvert.SerializeObject(SaveManager.playerData.privateData) },
                                        {"public/",JsonConvert.SerializeObject(SaveManager.playerData.publicData) },
                                        {"social/",JsonConvert.SerializeObject(SaveManager.playerData.socialData) }

                                    }, (AggregateException ag) =>
                                    {

                                        if (timeOut)
                                        {
                                            return;
                                        }

                                        complete = true;
                                        FirebaseManager.Instance.RemoveTimeout(timeOutId);
                                        if (ag == null)
                                        {
                                            // Here shouldSyncData is cleared only after a
                                            // successful upload, so a failed upload leaves it set
                                            // for a later sync.
                                            SaveManager.shouldSyncData = false;
                                            // The value is 1 when the Facebook id was stored
                                            // during this login and 2 otherwise, and it is saved
                                            // right away.
                                            if (justConnectedToFacebook)
                                            {
                                                SaveManager.playerData.needToShowLoginInfo = 1;
                                            }
                                            else
                                            {
                                                SaveManager.playerData.needToShowLoginInfo = 2;
                                            }
                                            SaveManager.SaveGame(true, false, true);
                                            controller.CloseWindow(true, true, () =>
                                            {
                                                StartCoroutine(LoadDecorScene());
                                            });
                                        }
                                        else
                                        {
                                            // A failed upload closes the loading window and shows
                                            // the retrieval failure info. The scene stays on the
                                            // title screen.
                                            controller.CloseWindow();
                                            wInfo = core.windowManager.ShowInfo(LeanLocalization.GetTranslationText("failed"), LeanLocalization.GetTranslationText("failed_retrieving_data"), LeanLocalization.GetTranslationText("ok"), () =>
                                            {
                                                wInfo.GetComponent<WindowController>().CloseWindow();

                                            });
                                        }

                                    });
                                    }
                                    else
                                    {
                                        // No upload is needed, so the flow completes right away
                                        // with the same 1-or-2 choice.
                                        complete = true;
                                        if (justConnectedToFacebook)
                                        {
                                            SaveManager.playerData.needToShowLoginInfo = 1;
                                        }
                                        else
                                        {
                                            SaveManager.playerData.needToShowLoginInfo = 2;
                                        }
                                        SaveManager.SaveGame(true, false, true);
                                        // The timeout is stopped before the loading window closes,
                                        // so its message cannot appear over the decor load.
                                        FirebaseManager.Instance.RemoveTimeout(timeOutId);
                                        controller.CloseWindow(true, true, () =>
                                        {
                                            StartCoroutine(LoadDecorScene());
                                        });
                                    }
                                }
                            });
                        }
                    });
                }
                break;
        }
    }

    /// <summary>
    /// Blocks input, hides the UI, and starts Core.LoadScene with a gate that opens only after both
    /// animations end and CanProceed, if given, returns true. OnLoadComplete runs inside the load
    /// callback, after input is unblocked.
    /// </summary>
    public IEnumerator LoadDecorScene(Func<bool> CanProceed = null, Action OnLoadComplete = null)
    {
        // Captured by the LoadScene gate below. It stays false until the camera animation loop at
        // the end finishes.
        bool animComplete = false;
        // Update ignores the Escape key while input is blocked. The load callback turns blocking
        // off again.
        Core.Instance.blockInput = true;
        uiAnimator.Play("Hide UI Animation");
        // Waits for the hide animation to finish on layer 0. The loop only continues while the
        // current state is named "Hide UI Animation".
        while (uiAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1 && uiAnimator.GetCurrentAnimatorStateInfo(0).IsName("Hide UI Animation"))
        {
            yield return null;
        }
        // The scene load starts now but is gated by the predicate. CheckAndLoadDecor passes a
        // CanProceed that returns its captured flag, so loading cannot finish before its data
        // work, or its timeout, is done.
        Core.Instance.LoadScene(SceneID.DecorScene, () => { 
            return animComplete && (CanProceed == null || (CanProceed != null && CanProceed()));
        }, null, (object obj) => {
            // Login info updates to the database are enabled only once the decor scene has loaded.
            Core.Instance.timeManager.canUpdateLoginInfoToDB = true;
            Core.Instance.blockInput = false;
            if(OnLoadComplete !=null)
            {
                OnLoadComplete();
            }
        }, null, true);
        // The camera transition runs while the scene loads in the background.
        cameraAnimation.Play("TitleScreenToDecor");
        // Waits until the animator's normalized time reaches 1 and the camera clip has stopped.
        // Only then does animComplete open the load gate.
        while (uiAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1 || cameraAnimation.isPlaying)
        {
            yield return null;
        }
        animComplete = true;
    }

    /// <summary>
    /// Starts the decor transition at once and works out readiness alongside it. The captured
    /// canProceed flag is the CanProceed gate, so the scene switches only after data setup finishes
    /// or a fallback timeout fires.
    /// </summary>
    public void CheckAndLoadDecor()
    {
        // Shared by the gate lambda, the timeout, and the login callbacks below. Once it is true
        // the gate opens, and every later callback returns without repeating work.
        bool canProceed = false;
        // Started before any network call, so the hide and camera animations run alongside the
        // login and data requests.
        StartCoroutine(LoadDecorScene(() => { return canProceed; }));
        // The Firebase readiness steps run only on the GooglePlay target.
        if (Settings.targetPlatform == TargetPlatform.GooglePlay)
        {
            // After 3 seconds, if nothing has opened the gate yet, the friends and mail managers
            // are initialized with whatever data is present and the load may proceed.
            string timeOutKey = FirebaseManager.Instance.SetTimeout(3, () =>
            {
                if(canProceed)
                {
                    return;
                }
                Core.Instance.friendsManager.Init();
                Core.Instance.mailManager.Init();
                canProceed = true;
            });

            if (FirebaseManager.IsInitialized && FirebaseManager.Instance.Auth.IsLoggedIn)
            {
                if (FirebaseManager.Instance.Auth.IsUserLinkedTo(AuthType.Facebook))
                {
                    //try to get playerdata
                    if(canProceed)
                    {
                        return;
                    }
                    // A Facebook-linked user runs LoadData, which compares the server's last saved
                    // date with the local one. The gate opens on LoadData's completion or on its 5
                    // second timeout, unless the 3 second fallback opened it first.
                    StartCoroutine(LoadData(() =>
                    {
                        canProceed = true;
                    }));
                }
                else
                {
                    //if not signed in with facebook, just need to fetch player public data and social data ( names, avatar, friends)
                    if (canProceed)
                    {
                        return;
                    }
                    // A logged-in user without a Facebook link needs no full data fetch. The
                    // managers are initialized and the gate opens at once.
                    Core.Instance.friendsManager.Init();
                    Core.Instance.mailManager.Init();
                    canProceed = true;
                }
            }
            else
            {
                // Without a logged-in user, an anonymous sign-in is attempted. Its callback
                // initializes the managers whether or not the sign-in succeeded, unless the 3
                // second fallback already did.
                FirebaseManager.Instance.Auth.SignInAnonymously((RequestResult<FirebaseUser> cb) =>
                {
                    if(canProceed)
                    {
                        return;
                    }
                    canProceed = true;
                    Core.Instance.friendsManager.Init();
                    Core.Instance.mailManager.Init();
                });
            }
        }
        else
        {
            // On any other platform, the gate opens immediately and nothing here initializes the
            // friends or mail managers.
            canProceed = true;
        }
    }

    /// <summary>
    /// Decides from the server's last saved date whether to upload local data, download server
    /// data, or keep local data. It then uploads a changed player name and calls OnComplete. A 5
    /// second timeout, or any fetch error, calls OnComplete early and ends the coroutine.
    /// </summary>
    IEnumerator LoadData(Action OnComplete)
    {
        // Set by the timeout, by the error paths, and at the normal end. Callbacks that see it
        // already set return early.
        bool canProceed = false;
        // After 5 seconds without a result, OnComplete is called, and the polling loop below ends
        // the coroutine without reaching the name upload.
        string timeOutKey = FirebaseManager.Instance.SetTimeout(5, () =>
        {
            if (canProceed)
            {
                return;
            }
            canProceed = true;
            if (OnComplete != null)
            {
                OnComplete();
            }
            Debug.Log("timeout");
        });
        
        // Set by each successful branch. It releases the polling loop below into the name check
        // and the final OnComplete.
        bool complete = false;
        Debug.Log("Fetch Date");
        FirebaseManager.Instance.FetchLastSavedDatePlayerData((DateTime date, AggregateException e) =>
        {
            // If the date cannot be fetched, the flow logs the error, stops the timeout and calls
            // OnComplete right away. Local data stays as it is.
            if(e!=null)
            {
                foreach (Exception f in e.InnerExceptions)
                {
                    Debug.Log(f);
                }
                FirebaseManager.Instance.RemoveTimeout(timeOutKey);
                canProceed = true;
                if (OnComplete != null)
                {
                    OnComplete();
                }
                return;
            }

            Debug.Log("Fetch Date Complete");
            // A late date result after the timeout is dropped.
            if (canProceed)
            {
                return;
            }
            Debug.Log("fetched Date " + date);
            Debug.Log("lastsaved Date " + SaveManager.playerData.privateData.lastSavedDate);
            // The minimum timestamp means the server has no saved data yet. Managers are
            // initialized on local data and all three local sections are uploaded without waiting
            // for a result.
            if (date == Utilities.TimeStampMinValue)
            {
                Core.Instance.mailManager.Init();
                Core.Instance.friendsManager.Init();
                FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>()
                    {
                    {"private/",JsonConvert.SerializeObject(SaveManager.playerData.privateData) },
                    {"public/",JsonConvert.SerializeObject(SaveManager.playerData.publicData) },
                    {"social/",JsonConvert.SerializeObject(SaveManager.playerData.socialData) }

                });
                complete = true;
            }
            else if (date > SaveManager.playerData.privateData.lastSavedDate || SaveManager.forceLoadServerData)
            {
                // The server date is newer than the local lastSavedDate, or forceLoadServerData is
                // set. For example, a server save made on another device after this device's last
                // save triggers a full download.
                FirebaseManager.Instance.ClearPendingData();
                Debug.Log("Fetch PlayerData");
                FirebaseManager.Instance.FetchPlayerDataFromServer((string privateDataJSON, string publicDataJSON, string socialDataJSON, AggregateException exception) =>
                {
                    // A failed download stops the timeout and calls OnComplete. The local data is
                    // kept.
                    if (exception != null)
                    {
                        foreach (Exception f in exception.InnerExceptions)
                        {
                            Debug.Log(f);
                        }
                        FirebaseManager.Instance.RemoveTimeout(timeOutKey);
                        canProceed = true;
                        if (OnComplete != null)
                        {
                            OnComplete();
                        }
                    }
                    else
                    {
                        Debug.Log("Fetch PlayerData Complete");
                        // A download that arrives after the timeout is ignored, so the data is not
                        // merged after the scene was already allowed to load.
                        if (canProceed)
                        {
                            return;
                        }
                        JsonSerializerSettings jsonSettings = new JsonSerializerSettings()
                        {
                            MissingMemberHandling = Newtonsoft.Json.MissingMemberHandling.Ignore,
                            ObjectCreationHandling = ObjectCreationHandling.Replace
                        };



                        if (!string.IsNullOrEmpty(privateDataJSON))
                        {
                            try
                            {
                                JsonConvert.PopulateObject(privateDataJSON, SaveManager.playerData.privateData, jsonSettings);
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


                        // Handle deserialization errors
                        if (!string.IsNullOrEmpty(publicDataJSON))
                        {
                            try
                            {
                                JsonConvert.PopulateObject(publicDataJSON, SaveManager.playerData.publicData, jsonSettings);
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
                                JsonConvert.PopulateObject(socialDataJSON, SaveManager.playerData.socialData, jsonSettings);
                            }
                            catch (Exception ex)
                            {
                                Debug.Log(ex);
                            }
                        }

                        // After the merge, the loaded values are adjusted, the managers are
                        // initialized, the data is marked as fetched, and the result is saved
                        // locally.
                        SaveManager.ModifyLoadedVariables(SaveManager.playerData);

                        Core.Instance.mailManager.Init();
                        Core.Instance.friendsManager.Init();

                        SaveManager.playerDataFetched = true;
                        SaveManager.SaveGame(true, false, true);

                        // Uploads the local private or public section when the server had none.
                        // The flag is cleared before the upload starts.
                        if (SaveManager.shouldSyncData)
                        {
                            SaveManager.shouldSyncData = false;

                            FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>()
                        {
                            {"private/",JsonConvert.SerializeObject(SaveManager.playerData.privateData) },
                            {"public/",JsonConvert.SerializeObject(SaveManager.playerData.publicData) },
                            {"social/",JsonConvert.SerializeObject(SaveManager.playerData.socialData) }

                        });
                        }
                        complete = true;
                    }
                });
            }
            else
            {
                // The local data is at least as new as the server's, so nothing is downloaded. The
                // managers start on local data.
                Core.Instance.mailManager.Init();
                Core.Instance.friendsManager.Init();
                if (SaveManager.shouldSyncData)
                {
                    SaveManager.shouldSyncData = false;
                    // A full upload is needed. If it fails and either pending list is non-empty,
                    // those pending entries are sent through UpdatePendingPlayerData instead.
                    FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>()
                    {
                        {"private/",JsonConvert.SerializeObject(SaveManager.playerData.privateData) },
                        {"public/",JsonConvert.SerializeObject(SaveManager.playerData.publicData) },
                        {"social/",JsonConvert.SerializeObject(SaveManager.playerData.socialData) }

                    }, (AggregateException ag) =>
                    {
                        if (ag != null)
                        {
                            if (SaveManager.playerData.pendingDataToSave.Count > 0 || SaveManager.playerData.pendingRawDataToSave.Count > 0)
                            {
                                FirebaseManager.Instance.UpdatePendingPlayerData();
                            }
                        }
                    }, false);
                }
                else if (SaveManager.playerData.pendingDataToSave.Count > 0 || SaveManager.playerData.pendingRawDataToSave.Count > 0)
                {
                    // With no full sync needed, only the queued pending entries are sent.
                    FirebaseManager.Instance.UpdatePendingPlayerData();
                }

                Debug.Log("no need to fetch playerdata");
                complete = true;
            }
        });
        // Polls once per frame. If canProceed is set before complete, the timeout or an error path
        // has already called OnComplete, so yield break ends the coroutine without calling it
        // again.
        while (!complete)
        {
            if(canProceed)
            {
                yield break;
            }
            yield return null;
        }

        Debug.Log("fetch playername");
        // Sends only the name field, under "public/a", when it differs from the value captured in
        // Awake.
        if (initialName!= SaveManager.playerData.publicData.playerName)
        {
            FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>()
            {
                { "public/a", SaveManager.playerData.publicData.playerName },
            }, null, false);

        }

        // Normal completion stops the timeout, so it can no longer call OnComplete a second time.
        FirebaseManager.Instance.RemoveTimeout(timeOutKey);
        canProceed = true;
        if (OnComplete != null)
        {
            OnComplete();
        }
    }
    // Update is called once per frames
    void Update()
    {
        // Keyboard input is ignored while input is blocked or a scene is loading, as during
        // LoadDecorScene.
        if (!Core.Instance.blockInput && !Core.Instance.isLoadingScene)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape opens settings only when no other window is active. It never closes an
                // open window.
                if (Core.Instance.windowManager.currentActiveWindow == null)
                {
                    Core.Instance.windowManager.ShowWindow("AllScene/WSettings");
                }
            }
            else if (Input.GetKeyDown(KeyCode.Space))
            {
            }
        }
    }
}
