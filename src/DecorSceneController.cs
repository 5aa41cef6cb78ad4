/*
 * Runs the room-decoration scene. Awake loads the room's sprites from a cached asset bundle or
 * from Resources, and Init then sets up the decor, the shop and the tournament listeners. Start
 * refreshes the HUD and tweens the panels in; when the bottom panel finishes, CheckForPopUp starts
 * and shows a fixed series of windows one at a time, ending with the static popUpActionList that
 * tournament callbacks fill. Button presses go through OnButtonClicked, which is gated by
 * blockClick, the sketch animation and any open window. PlayM3 stops the pop-up chain, captures
 * the screen into currentDecorSprite and loads the match-3 scene.
 */
using Google2u;
using TMPro;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ABM;
using DG.Tweening;
using FirebaseBackend;
using Lean.Localization;

/// <summary>
/// Static fields keep their values across every load of this scene during a run, while instance
/// fields start fresh on each load. The pop-up rules below rely on that split.
/// </summary>
public class DecorSceneController : MonoBehaviour {

    public static bool showMainMenu = false;
    /// <summary>
    /// hasShowedRemoveAds, hasShownInbox and hasShowedMaxLevelNotif are set to true once their
    /// window opens, and nothing in this class clears them, so each of those windows opens at most
    /// once per run.
    /// </summary>
    private static bool alreadyShowAdsNotif = false, hasShowedRemoveAds = false, hasShownInbox = false, hasShowedMaxLevelNotif = false;
    public static int expBarSlideInCount = 3;
    /// <summary>
    /// This class only sets these to true, each one right after CheckForPopUp opens its window.
    /// </summary>
    public static bool alreadyShowEventNotif = false, alreadyShowSpecialOffer = false, alreadyLevelOfTheDay = false, alreadyShowMoveCollector = false;
    /// <summary>
    /// CheckForPopUp reads and clears this flag. When it is true, the remove-ads offer hasn't been
    /// shown yet and ads are still on, WAdsRemoveOffer opens and the flag goes back to false.
    /// Nothing here sets it to true.
    /// </summary>
    public static bool justShowedInterstitialAds = false;
    /// <summary>
    /// Counts the loads of this scene in the current run. It starts at -1 and Awake adds one, so
    /// the first load sees 0, the second 1, and so on. CheckForPopUp ties several windows to exact
    /// values (0, 1 or 2) or to value % 10 == 1; for example the review prompt can open on loads 1,
    /// 11, 21.
    /// </summary>
    private static int decorSessionCount = -1;
    /// <summary>
    /// Tournament ids whose join or ongoing window has already opened. The set is static and
    /// survives scene reloads, so that window opens at most once per tournament per run.
    /// </summary>
    public static HashSet<string> alreadyShowTournamentsWindow = new HashSet<string>();
    /// <summary>
    /// Window openers that Init's tournament callbacks queue for later. CheckForPopUp runs them
    /// oldest first after its fixed windows, and PlayM3 clears any that are left.
    /// </summary>
    public static List<Action> popUpActionList = new List<Action>();

    /// <summary>
    /// Ids whose ranked, unclaimed result window has been queued or opened. Unlike the static set
    /// above, this one belongs to the instance, so it starts empty on every scene load.
    /// </summary>
    private HashSet<string> alreadyShowTournamentComplete = new HashSet<string>();

    public Camera currentCamera;
    public static Sprite currentDecorSprite;
    /// <summary>
    /// Sprites keyed by asset name. decorSceneAtlas holds the current room's sprites (from a bundle
    /// for rooms 3 and up, from Resources otherwise), and tournamentAtlas holds the tournament
    /// sprites. Both are filled with Dictionary.Add, so two sprites with the same name throw an
    /// exception.
    /// </summary>
    public Dictionary<string, Sprite> decorSceneAtlas, tournamentAtlas;
    /// <summary>
    /// The bundles loaded for the current room. OnDestroy unloads both, together with the assets
    /// loaded from them.
    /// </summary>
    public AssetBundle decorDataBundle, decorResourceBundle;

    public GameObject uiCanvas;
    [HideInInspector] public GameObject loadingTitle;
    public SpriteRenderer background;
    public SliderMaskController selectDecorPanel;
    public CoinsPanelController coinsPanel;
    public GemsPanelController gemsPanel;
    public PrestigePanelController prestigePanel;
    public RectTransform screenshotOverlay;
    public Image gameModeIcon, moneyIcon, gemIcon, starBoxIcon;
    public DecorShopManager decorShopManager;
    public DecorController decorController;

    public Button selectRoomButton, sketchButton, playButton, backButton, wheelButton, loginBonusButton, mailButton;
    public PanelController bottomPanel, topPanel, leftPanel, rightPanel, loadingPanel, screenshotPanel;

    public GameObject vipIcon;
    public TextMeshProUGUI starBoxText, spinWheelText;
    public GameObject starBoxGO, spinWheelGO;
    public Image spinWheelTextBG, starBoxTextBG;
    public TextMeshProUGUI livesText, livesTimeText;
    public RectTransform livesIcon;
    public Image profileImage;

    public GameObject observeLayer;
    public TextMeshProUGUI observeText;
    public GameObject transformationPanel;

    /// <summary>
    /// True while observe mode runs. ObserveMode keeps waiting until this turns false, which the
    /// exit_observe button and both screenshot callbacks cause.
    /// </summary>
    public bool observing;

    [SerializeField]
    private WhoopeeWednesday whoopeeWednesdayController;

    [SerializeField]
    private MondayFunday mondayFunday;

    private bool _isShopping;

    private Sprite elvevanLogo;
    private bool isShopping
    {
        get
        {
            return _isShopping;
        }
        set
        {
            _isShopping = value;
        }
    }
    /// <summary>
    /// popUp holds the CheckForPopUp coroutine and tournamentWindowCor the most recent
    /// ShowTournamentWindow coroutine, so that PlayM3 and LoadM3 can stop them before leaving the
    /// scene.
    /// </summary>
    private Coroutine popUp, tournamentWindowCor;
    /// <summary>
    /// alreadyCheckForPopUp lets CheckForPopUp start only once per scene instance, however often
    /// the panels tween back in.
    /// </summary>
    private bool canShowCraftButton, alreadyCheckForPopUp;
    /// <summary>
    /// Set by PlayM3. While it is true, OnDialogueEnded leaves the UI canvas as it is.
    /// </summary>
    private bool isLoadingM3;

    [HideInInspector]
    public bool campaignActive;

    private void Awake()
    {
        playButtonUpdated = false;
        decorSessionCount++;

        // Core is initialised first because every step below reads its managers.
        Core.Instance.Init();

        Core.Instance.coinsManager.SetPanel(coinsPanel.gameObject, true);
        Core.Instance.gemsManager.SetPanel(gemsPanel.gameObject, true);

        // The mail button is hidden when the target platform is Amazon.
        mailButton.gameObject.SetActive(Settings.targetPlatform != TargetPlatform.Amazon);

        // The decor and the shop appear only once the opening dialogue is far enough along: either
        // dialogue 0 has already been shown, or Game_Opening is showing with its counter at 4 or
        // more. Otherwise only the plain background is active and the decor and shop objects stay
        // off.
        if (Core.Instance.dialogueManager.IsDialogueShown(0) || (Core.Instance.dialogueManager.IsDialogueShowing(DialogueID.Game_Opening) && Core.Instance.dialogueManager.currentDialogueCounter >= 4))
        {
            background.gameObject.SetActive(false);
            decorController.gameObject.SetActive(true);
            decorShopManager.gameObject.SetActive(true);
        }
        else
        {
            background.gameObject.SetActive(true);
            decorController.gameObject.SetActive(false);
            decorShopManager.gameObject.SetActive(false);
        }
        decorSceneAtlas = new Dictionary<string, Sprite>();
        tournamentAtlas = new Dictionary<string, Sprite>();
        // Tournament sprites always come from Resources, whatever the room.
        Sprite[] atlas = Resources.LoadAll<Sprite>("DecorScene/tournament/Tournament");
        for (int i = 0; i < atlas.Length; i++)
        {
            tournamentAtlas.Add(atlas[i].name, atlas[i]);
        }
        // Array.Clear only nulls the array's slots so the local can be reused. The sprites stay
        // referenced by the dictionary.
        Array.Clear(atlas, 0, atlas.Length);
        // Rooms 3 and up come from asset bundles whose names and hashes are stored in PlayerPrefs
        // under keys built from the room number. For example, room 4 reads decor_4, decor_hash_4,
        // decor_data_4 and decor_data_hash_4.
        if (SaveManager.playerData.publicData.currentRoom >= 3)
        {
            string bundleName = PlayerPrefs.GetString("decor_" + SaveManager.playerData.publicData.currentRoom, null);
            string bundleHash = PlayerPrefs.GetString("decor_hash_" + SaveManager.playerData.publicData.currentRoom, null);

            string dataBundleName = PlayerPrefs.GetString("decor_data_" + SaveManager.playerData.publicData.currentRoom, null);
            string dataBundleHash = PlayerPrefs.GetString("decor_data_hash_" + SaveManager.playerData.publicData.currentRoom, null);

            string bundleRealHash = null;

            // When a manifest is loaded, its hash for the room's bundle is the expected version.
            // Without a manifest, bundleRealHash stays null and the stored hash is not compared
            // with anything.
            if (AssetBundleManager.Instance.Manifest != null)
            {
                bundleRealHash = AssetBundleManager.Instance.Manifest.GetAssetBundleHash("decor_" + SaveManager.playerData.publicData.currentRoom).ToString();
            }

            // If any stored name or hash is missing, or the manifest hash differs from the stored
            // one, the player is sent back to room 0, which loads from Resources below.
            if ((bundleRealHash != null && bundleRealHash != bundleHash) || string.IsNullOrEmpty(dataBundleName) || string.IsNullOrEmpty(dataBundleHash) || string.IsNullOrEmpty(bundleName) || string.IsNullOrEmpty(bundleHash))
            {
                SaveManager.playerData.publicData.currentRoom = 0;
            }
            else
            {
                // Hash128.Parse turns the stored strings back into the hashes that Caching uses to
                // look up one exact cached version.
                Hash128 bundleHashObj = Hash128.Parse(bundleHash);
                Hash128 dataBundleHashObj = Hash128.Parse(dataBundleHash);

                // Both bundles must already be in Unity's cache at those exact versions. If either
                // one is missing, the room also falls back to 0 instead of downloading here.
                if (Caching.IsVersionCached(dataBundleName, dataBundleHashObj) && Caching.IsVersionCached(bundleName, bundleHashObj))
                {
                    // The data bundle is fetched only when DecorData has no rows for this room
                    // yet. Its first TextAsset is parsed as a JSON list of DecorDataRow and stored
                    // under the room number.
                    if (!DecorData.Instance.Data.ContainsKey(SaveManager.playerData.publicData.currentRoom))
                    {
                        AssetBundleManager.Instance.DownloadBundle(dataBundleName, dataBundleHashObj, (float progress, AssetBundle bundle) =>
                        {
                            // A callback counts only when progress is exactly 1 and a bundle is
                            // present; earlier progress reports are ignored.
                            if (progress == 1 && bundle != null)
                            {
                                decorDataBundle = bundle;
                                TextAsset textAsset = bundle.LoadAllAssets<TextAsset>()[0];
                                DecorData.Instance.Data[SaveManager.playerData.publicData.currentRoom] = JsonConvert.DeserializeObject<List<DecorDataRow>>(textAsset.text);
                            }
                        });
                    }

                    // Init runs from this callback once the room's sprites are in decorSceneAtlas,
                    // and the return below skips the Resources path. For bundled rooms Init is
                    // therefore triggered only by this resource bundle, not by the data bundle.
                    AssetBundleManager.Instance.DownloadBundle(bundleName, bundleHashObj, (float progress, AssetBundle bundle) =>
                    {
                        if (progress == 1 && bundle != null)
                        {
                            decorResourceBundle = bundle;
                            atlas = bundle.LoadAllAssets<Sprite>();
                            for (int i = 0; i < atlas.Length; i++)
                            {
                                decorSceneAtlas.Add(atlas[i].name, atlas[i]);
                            }
                            Array.Clear(atlas, 0, atlas.Length);

                            Init();
                        }
                    });
                    return;
                }
                else
                {
                    SaveManager.playerData.publicData.currentRoom = 0;
                }
            }
        }

        // Rooms below 3, and any room reset to 0 above, load their sprites from
        // Resources/DecorScene/decor_<room>, and Init runs immediately.
        atlas = Resources.LoadAll<Sprite>("DecorScene/decor_" + SaveManager.playerData.publicData.currentRoom);
        for (int i = 0; i < atlas.Length; i++)
        {
            decorSceneAtlas.Add(atlas[i].name, atlas[i]);
        }
        Array.Clear(atlas, 0, atlas.Length);
        Init();
    }

    /// <summary>
    /// Does nothing while Core reports that the app is quitting. Otherwise it unloads the room's
    /// bundles with their loaded assets and detaches the tournament handlers that Init and
    /// OnNewTournamentAdded attached. OnDisable detaches the same handlers; removing a handler that
    /// is no longer attached has no effect.
    /// </summary>
    private void OnDestroy()
    {
        if (Core.isQuitting)
            return;

        if (decorDataBundle != null)
            decorDataBundle.Unload(true);

        if (decorResourceBundle != null)
            decorResourceBundle.Unload(true);

        List<TournamentData> t = Core.Instance.tournamentManager.GetAllTournamentData();
        Core.Instance.tournamentManager.NewTournamentAdded -= OnNewTournamentAdded;
        Core.Instance.tournamentManager.NewTournamentCountdownStarted -= CheckIfNeedToShowTournamentButton;
        for (int i = 0; i < t.Count; i++)
        {
            if (t[i] != null)
            {
                t[i].TournamentUserDataFetched -= CheckIfNeedToShowTournamentButton;
                t[i].MyTournamentDataChanged -= OnMyTournamentDataChanged;
            }
        }
    }

    /// <summary>
    /// Runs only after this room's sprites are in decorSceneAtlas. It starts the tournament manager
    /// if the player has reached level 29 and the manager isn't initialised yet, then sets up the
    /// event panel, the shop and the decor, and finally loads the player's progress in every known
    /// tournament.
    /// </summary>
    private void Init()
    {
        if (!Core.Instance.tournamentManager.IsInitialized && SaveManager.playerData.publicData.currentLevelPlayed >= 29)
        {
            Core.Instance.tournamentManager.Init();
        }

        EventPanel.Instance.Initialize();
        EventPanel.Instance.TweenOutItem();
        decorShopManager.Init();
        decorController.InitDecors(this);

        // Bundled rooms take their sketch from decorSceneAtlas under sketch_<room>, which throws
        // if the bundle doesn't contain it. Lower rooms load
        // Resources/DecorScene/sketch/sketch_<room>.
        if (SaveManager.playerData.publicData.currentRoom >= 3)
        {
            sketchImage.sprite = decorSceneAtlas["sketch_" + SaveManager.playerData.publicData.currentRoom];
        }
        else
        {
            sketchImage.sprite = Resources.Load<Sprite>("DecorScene/sketch/sketch_" + SaveManager.playerData.publicData.currentRoom);
        }

        List<TournamentData> tournamentData = Core.Instance.tournamentManager.GetAllTournamentData();

        // Tournaments found later go to OnNewTournamentAdded, and a tournament whose countdown
        // starts gets its button check run again.
        Core.Instance.tournamentManager.NewTournamentCountdownStarted += CheckIfNeedToShowTournamentButton;
        Core.Instance.tournamentManager.NewTournamentAdded += OnNewTournamentAdded;

        // ids works as a queue of tournament indices: each completion callback takes the oldest
        // entry, so the n-th callback to run handles tournamentData[n]. With tournaments 0, 1 and
        // 2 loading, the first reply handles 0, the second 1 and the third 2.
        List<int> ids = new List<int>();
        for (int i = 0; i < tournamentData.Count; i++)
        {
            ids.Add(i);
            tournamentData[i].LoadMyProgressInThisTournament(() =>
            {
                int id = ids[0];
                ids.RemoveAt(0);
                // Only tournaments that are fetched and have the player's own data get examined.
                // Whatever happens in the checks, the callback subscribes the tournament's update
                // events at the end.
                if (tournamentData[id].IsTournamentDataFetched && tournamentData[id].myTournamentData != null)
                {
                    // If the player has a rank other than -1 and hasn't claimed it, the tournament
                    // window is queued in popUpActionList (when the Facebook check passes), and
                    // the id is recorded so OnMyTournamentDataChanged won't open it again during
                    // this scene.
                    if (tournamentData[id].myTournamentData.rank != -1 && !tournamentData[id].myTournamentData.hasClaimed)
                    {
                        CheckIfNeedFacebookId(tournamentData[id].settings.requiredFBLogin, () =>
                        {
                            // index is captured so the queued action opens this tournament's
                            // window whenever CheckForPopUp reaches it.
                            int index = id;
                            popUpActionList.Add(() =>
                            {
                                int closure = index;
                                if (tournamentData != null)
                                {
                                    Debug.Log("Show 1");
                                    Core.Instance.windowManager.ShowWindow("Decor/WTournament", tournamentData[closure].settings.id);
                                }
                            });

                            if (!alreadyShowTournamentComplete.Contains(tournamentData[index].settings.id))
                                alreadyShowTournamentComplete.Add(tournamentData[index].settings.id);
                        });
                    }
                    else
                    {
                        // CheckIfNeedFacebookId runs its callback either immediately or not at
                        // all, so needToShowWindow already has its final value when it is read
                        // below.
                        bool needToShowWindow = false;
                        int index = id;
                        // When the player has a room and nothing is claimed, the button is added,
                        // and a window is wanted if the tournament has ended or the room has
                        // participants. Otherwise, when the participant limit isn't exceeded and
                        // the tournament is counting down or running, the button is added and a
                        // window is wanted.
                        if (!string.IsNullOrEmpty(tournamentData[index].myTournamentData.room) && !tournamentData[index].myTournamentData.hasClaimed)
                        {
                            UpdateTournamentButton(tournamentData[index]);
                            CheckIfNeedFacebookId(tournamentData[index].settings.requiredFBLogin, () =>
                            {
                                if (tournamentData[index].IsTournamentEnded)
                                {
                                    Debug.Log("Show 2");
                                    needToShowWindow = true;
                                }
                                else if (tournamentData[index].RoomParticipantCount > 0)
                                {
                                    Debug.Log("Show 3");
                                    needToShowWindow = true;
                                }
                            });
                        }
                        else if (!tournamentData[index].IsMaxParticipantExceeded)
                        {
                            if (tournamentData[index].IsTournamentInCountdown || tournamentData[index].IsTournamentOnGoing)
                            {
                                UpdateTournamentButton(tournamentData[index]);
                                CheckIfNeedFacebookId(tournamentData[index].settings.requiredFBLogin, () =>
                                {
                                    Debug.Log("Show 4");
                                    needToShowWindow = true;
                                });
                            }
                        }

                        if (needToShowWindow)
                        {
                            // The window is queued rather than opened. The action checks the
                            // static set when it runs, so a window that
                            // CheckIfNeedToShowTournamentButton has opened in the meantime isn't
                            // opened twice.
                            popUpActionList.Add(() =>
                            {
                                if (tournamentData != null && !alreadyShowTournamentsWindow.Contains(tournamentData[index].settings.id))
                                {
                                    Core.Instance.windowManager.ShowWindow("Decor/WTournament", tournamentData[index].settings.id);
                                    alreadyShowTournamentsWindow.Add(tournamentData[index].settings.id);
                                }
                            });
                        }
                    }
                }
                // These are subscribed after the first check so that later fetches and changes run
                // the same checks through the handlers.
                tournamentData[id].TournamentUserDataFetched += CheckIfNeedToShowTournamentButton;
                tournamentData[id].MyTournamentDataChanged += OnMyTournamentDataChanged;
            });
        }
    }

    /// <summary>
    /// Calls OnComplete right away when no Facebook login is required, or when it is required and
    /// the player has a facebookId. Otherwise it does nothing and never calls OnComplete later.
    /// </summary>
    private void CheckIfNeedFacebookId(bool requiredFb, System.Action OnComplete)
    {
        if (requiredFb)
        {
            if (!string.IsNullOrEmpty(SaveManager.playerData.publicData.facebookId))
            {
                OnComplete?.Invoke();
            }
        }
        else
        {
            OnComplete?.Invoke();
        }
    }

    /// <summary>
    /// Attaches the same handlers that Init attaches for existing tournaments, then starts loading
    /// the player's progress. No callback is passed, so the result reaches this class only through
    /// those handlers.
    /// </summary>
    private void OnNewTournamentAdded(TournamentData data)
    {
        data.TournamentUserDataFetched += CheckIfNeedToShowTournamentButton;
        data.MyTournamentDataChanged += OnMyTournamentDataChanged;
        data.LoadMyProgressInThisTournament();
    }

    /// <summary>
    /// The shared check for fetched or changed tournament data. It adds the tournament's button
    /// when the player has an unclaimed room and the tournament has ended or its room has
    /// participants, or when joining is still possible during the countdown or the run. The window
    /// opens immediately rather than being queued, and only in the Decor scene, only in the
    /// participant or joinable cases, and only once per id per run.
    /// </summary>
    private void CheckIfNeedToShowTournamentButton(TournamentData tournamentData)
    {
        bool needToShowWindow = false;
        if (tournamentData != null && tournamentData.IsTournamentDataFetched && tournamentData.myTournamentData != null)
        {
            if (!string.IsNullOrEmpty(tournamentData.myTournamentData.room) && !tournamentData.myTournamentData.hasClaimed)
            {
                if (tournamentData.IsTournamentEnded)
                {
                    UpdateTournamentButton(tournamentData);
                }
                else if (tournamentData.RoomParticipantCount > 0)
                {
                    UpdateTournamentButton(tournamentData);
                    CheckIfNeedFacebookId(tournamentData.settings.requiredFBLogin, () =>
                    {
                        Debug.Log("Show 5");
                        needToShowWindow = true;
                    });
                }
            }
            else if (!tournamentData.IsMaxParticipantExceeded && (tournamentData.IsTournamentInCountdown || tournamentData.IsTournamentOnGoing))
            {
                UpdateTournamentButton(tournamentData);
                CheckIfNeedFacebookId(tournamentData.settings.requiredFBLogin, () =>
                {
                    Debug.Log("Show 6");
                    needToShowWindow = true;
                });
            }

            // The id is recorded as soon as the coroutine starts, so repeated events before the
            // window actually opens don't start a second coroutine.
            if (needToShowWindow && !alreadyShowTournamentsWindow.Contains(tournamentData.settings.id))
            {
                if (SceneManager.GetActiveScene().buildIndex == (int)SceneID.Decor)
                {
                    tournamentWindowCor = StartCoroutine(ShowTournamentWindow(tournamentData));
                    alreadyShowTournamentsWindow.Add(tournamentData.settings.id);
                }
            }
        }
    }

    /// <summary>
    /// First re-runs the button check. Then, for a ranked tournament not yet handled in this scene,
    /// it opens the result window in the Decor scene. A claimed reward returns before the id is
    /// recorded, so later changes to that tournament are checked again.
    /// </summary>
    private void OnMyTournamentDataChanged(TournamentData tournamentData)
    {
        CheckIfNeedToShowTournamentButton(tournamentData);
        if (tournamentData != null && tournamentData.myTournamentData != null && tournamentData.myTournamentData.rank != -1 && !alreadyShowTournamentComplete.Contains(tournamentData.settings.id))
        {
            if (SceneManager.GetActiveScene().buildIndex == (int)SceneID.Decor)
            {
                if (tournamentData.myTournamentData.hasClaimed)
                {
                    return;
                }

                Debug.Log("Show 7");
                tournamentWindowCor = StartCoroutine(ShowTournamentWindow(tournamentData));
                alreadyShowTournamentComplete.Add(tournamentData.settings.id);
            }
        }
    }

    /// <summary>
    /// Waits until no dialogue is showing and no window with a non-empty name is active, then opens
    /// WTournament for this id. A window whose name is empty doesn't count as open, and the same
    /// wait is repeated throughout CheckForPopUp.
    /// </summary>
    private IEnumerator ShowTournamentWindow(TournamentData tournamentData)
    {
        while (Core.Instance.dialogueManager.IsShowing)
            yield return null;

        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;

        Core.Instance.windowManager.ShowWindow("Decor/WTournament", tournamentData.settings.id);
    }

    /// <summary>
    /// Keeps one TournamentButton per tournament id under the right panel. A new button is
    /// instantiated from Resources only when no found button already has this id, so repeated calls
    /// add nothing. GetComponentsInChildren without includeInactive skips buttons on inactive
    /// objects.
    /// </summary>
    private void UpdateTournamentButton(TournamentData data)
    {
        if (rightPanel == null)
            return;

        TournamentButton[] buttons = rightPanel.GetComponentsInChildren<TournamentButton>();

        if (buttons != null && buttons.ToList().Find(x => x.Id == data.settings.id) == null)
        {
            GameObject temp = Instantiate(Resources.Load<GameObject>("DecorScene/Tournament Button"), rightPanel.transform);
            TournamentButton tb = temp.GetComponent<TournamentButton>();
            tb.Init(data.settings.id);
        }
    }

    /// <summary>
    /// Refreshes the quest managers' steps, resets the click gates, picks the loading icon, applies
    /// any login-day increase, tweens the panels in and refreshes the HUD, and then tells the
    /// dialogue system that the scene is loaded.
    /// </summary>
    private void Start()
    {
        Core.Instance.mondayFundayManager.UpdateStep();
        Core.Instance.whoopeeWednesdayManager.UpdateStep();

        blockClick = false;
        updatingPlayButton = false;

        // The loading icon is chosen by the current level while a sprite exists for it, and at
        // random otherwise. With 10 sprites, level 3 uses sprite 3 and level 12 a random one of 0
        // to 9. An empty list throws here.
        if (SaveManager.playerData.publicData.currentLevelPlayed < loadingSprites.Count)
        {
            loadingIcon.sprite = loadingSprites[SaveManager.playerData.publicData.currentLevelPlayed];
        }
        else
        {
            loadingIcon.sprite = loadingSprites[UnityEngine.Random.Range(0, loadingSprites.Count)];
        }
        loadingIcon.SetNativeSize();

        // CheckLoginBonus runs before CheckForPopUp reads totalLoginDays to decide whether to show
        // the login-bonus window.
        CheckLoginBonus();
        TweenInAllPanel();
        UpdateView();

        Core.Instance.dialogueManager.DialogueEvent.Invoke("scene_loaded");

        WeeklyEvent.Instance.SyncProgress();

        // currentActiveEvent is only used after IsAnyEventAvailable has reported an event.
        if (WeeklyEvent.Instance.IsAnyEventAvailable())
            WeeklyEvent.Instance.currentActiveEvent.CheckForResetLevel();
    }
    private bool playButtonUpdated = false;

    /// <summary>
    /// Adds to the login-day counter at most once per server calendar date. It does nothing without
    /// server time, or below level 5 unless cheats are on. The second date test also rejects a
    /// stored time that is later than server time.
    /// </summary>
    private void CheckLoginBonus()
    {
        if (!Core.Instance.timeManager.isServerTimeAvailable)
            return;

        if (Settings.cheatActivate || SaveManager.playerData.publicData.currentLevelPlayed >= 5)
        {
            if (SaveManager.playerData.privateData.lastLoginBonusIncrease.Date != Core.Instance.timeManager.serverTime.Date
                && SaveManager.playerData.privateData.lastLoginBonusIncrease < Core.Instance.timeManager.serverTime)
            {
                // The last row's _Day is the highest day in the table. Past that day, a day is
                // added only while the counter is less than 5 above the last claimed day; for
                // example, a claim on day 30 lets the counter reach 35, and it then stops until
                // the next claim.
                int maxDayLoginBonus = LoginBonusData.Instance.Rows[LoginBonusData.Instance.Rows.Count - 1]._Day;

                if (SaveManager.playerData.privateData.totalLoginDays >= maxDayLoginBonus)
                {
                    if (SaveManager.playerData.privateData.totalLoginDays < SaveManager.playerData.privateData.lastDayLoginBonusClaimed + 5)
                    {
                        SaveManager.playerData.privateData.totalLoginDays++;
                        SaveManager.playerData.privateData.lastLoginBonusIncrease = Core.Instance.timeManager.serverTime;
                        // The new count is saved locally first. Then the increase time,
                        // JSON-encoded as a Unix timestamp, and the count are pushed to the remote
                        // player data under the keys shown.
                        SaveManager.SaveGame();
                        FirebaseManager.Instance.UpdatePlayerDataRaw(
                            new Dictionary<string, string>()
                            {
                                {
                                    "private/bc",
                                    JsonConvert.SerializeObject(SaveManager.playerData.privateData.lastLoginBonusIncrease.ToUnixTimeStamp())
                                }
                            }
                        );
                        FirebaseManager.Instance.UpdatePlayerData(
                            new Dictionary<string, object>()
                            {
                                {
                                    "private/ay",
                                    SaveManager.playerData.privateData.totalLoginDays
                                }
                            }
                        );
                    }
                }
                else
                {
                    // Below the last table day, the target is the row after the one whose _Day
                    // equals the last claimed day; a claimed day not in the table gives IndexOf -1
                    // and so the first row. For example, with days 1, 2, 3, 5, 7 and day 3
                    // claimed, the target is day 5, and the counter climbs to 5 and then waits for
                    // a claim.
                    int index = LoginBonusData.Instance.Rows.Select(x => x._Day).ToList().IndexOf(SaveManager.playerData.privateData.lastDayLoginBonusClaimed) + 1;
                    if (SaveManager.playerData.privateData.totalLoginDays < LoginBonusData.Instance.Rows[index]._Day)
                    {
                        SaveManager.playerData.privateData.totalLoginDays++;
                        SaveManager.playerData.privateData.lastLoginBonusIncrease = Core.Instance.timeManager.serverTime;
                        SaveManager.SaveGame();
                        FirebaseManager.Instance.UpdatePlayerDataRaw(
                            new Dictionary<string, string>()
                            {
                                {
                                    "private/bc",
                                    JsonConvert.SerializeObject(SaveManager.playerData.privateData.lastLoginBonusIncrease.ToUnixTimeStamp())
                                }
                            }
                        );
                        FirebaseManager.Instance.UpdatePlayerData(
                            new Dictionary<string, object>()
                            {
                                {
                                    "private/ay",
                                    SaveManager.playerData.privateData.totalLoginDays
                                }
                            }
                        );
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shrinks the play button, swaps in the hard_button sprites and grows it back.
    /// updatingPlayButton stays true until the grow finishes, and CheckForPopUp waits on it.
    /// playButtonUpdated limits the swap to once per scene load.
    /// </summary>
    public void TweenChangePlayButton()
    {
        updatingPlayButton = true;
        playButton.transform.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            var state = playButton.spriteState;
            state.pressedSprite = Core.Instance.windowAtlas["hard_button_off"];
            playButton.spriteState = state;
            playButton.image.sprite = Core.Instance.windowAtlas["hard_button_on"];
            playButton.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).OnComplete(() => { updatingPlayButton = false; });
            playButtonUpdated = true;
        });
    }

    /// <summary>
    /// True from TweenInAllPanel until the bottom panel finishes. AnimateEarnedPrestige waits on
    /// it.
    /// </summary>
    public bool isUIAnimatingIn = false;

    /// <summary>
    /// Only the top panel's tween gets OnComplete, so the callback fires when that panel is done,
    /// whatever state the other three are in.
    /// </summary>
    public void TweenOutAllPanel(Action OnComplete = null)
    {
        bottomPanel.TweenOut();
        leftPanel.TweenOut();
        rightPanel.TweenOut();
        topPanel.TweenOut(OnComplete);
    }

    /// <summary>
    /// The bottom panel tweens last, and its completion is what ends the animating state and can
    /// start the pop-up chain.
    /// </summary>
    public void TweenInAllPanel()
    {
        isUIAnimatingIn = true;
        topPanel.TweenIn();
        leftPanel.TweenIn();
        rightPanel.TweenIn();
        bottomPanel.TweenIn(OnTweenInComplete);
    }

    /// <summary>
    /// Starts CheckForPopUp only the first time the panels finish tweening in during this scene
    /// load. Later tween-ins, such as the one after observe mode, only clear isUIAnimatingIn.
    /// </summary>
    public void OnTweenInComplete()
    {
        if (!alreadyCheckForPopUp)
        {
            popUp = StartCoroutine(CheckForPopUp());
            alreadyCheckForPopUp = true;
        }
        isUIAnimatingIn = false;
    }

    /// <summary>
    /// Refreshes the star-box and spin-wheel badges and the visibility of their buttons, then
    /// restarts the one-second cooldown ticker. The this == null test uses Unity's destroyed-object
    /// comparison, so a call reaching a destroyed controller, for example from a callback, does
    /// nothing.
    /// </summary>
    public void UpdateView()
    {
        if (this == null)
            return;

        // Looping tweens from earlier calls are killed and the transforms reset before a state is
        // chosen, so repeated calls don't stack tweens.
        starBoxIcon.transform.DOKill();
        starBoxTextBG.transform.DOKill();
        starBoxIcon.transform.rotation = Quaternion.identity; // Sometimes the starbox icon stopped early during the rotation, reset it just in case
        starBoxTextBG.transform.localScale = Vector3.one;
        // There are three states. While the earn-star animation is pending, progress is shown one
        // lower (progress 4 with target 10 reads "3 / 10"). When the box target is reached, the
        // badge turns green with the open label and a looping wobble. Otherwise it shows plain
        // progress.
        if (LevelStar.Instance.ShouldShowStarAnim)
        {
            starBoxTextBG.sprite = Core.Instance.windowAtlas["bg_count"];
            starBoxText.color = Color.white;
            starBoxText.margin = new Vector4(0, 0, 0, 0);
            starBoxText.text = (LevelStar.Instance.BoxProgress - 1) + " / " + LevelStar.Instance.BoxTarget;
        }
        else if (LevelStar.Instance.HasReachedBoxTarget())
        {
            starBoxTextBG.sprite = Core.Instance.windowAtlas["green_bg"];
            starBoxTextBG.transform.TweenPunchScaleButton();
            starBoxText.color = Color.black;
            starBoxText.text = LeanLocalization.GetTranslationText("open");
            starBoxText.margin = new Vector4(0, 0, 0, 5);
            starBoxIcon.transform.DOPunchRotation(new Vector3(0, 0, 5), 0.8f, 5, 1).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            starBoxTextBG.sprite = Core.Instance.windowAtlas["bg_count"];
            starBoxText.color = Color.white;
            starBoxText.margin = new Vector4(0, 0, 0, 0);
            starBoxText.text = LevelStar.Instance.BoxProgress + " / " + LevelStar.Instance.BoxTarget;
        }

        // The wheel button shows from level 15, or when cheats are on.
        wheelButton.gameObject.SetActive(Settings.cheatActivate || SaveManager.playerData.publicData.currentLevelPlayed > 14);
        spinWheelTextBG.transform.DOKill();
        spinWheelGO.transform.DOKill();
        // The wheel badge turns green and wobbles when the cooldown is over and either an ad is
        // ready or one was already watched. Otherwise the wheel is greyed out and its rotation is
        // reset.
        if (FortuneWheel.Instance.WheelCooldownIsOver && (WrapperClass.IsAdReady(AdsID.Neutral, AdsTarget.SpinWheel) || FortuneWheel.Instance.HasWatchedAds))
        {
            spinWheelTextBG.sprite = Core.Instance.windowAtlas["green_bg"];
            spinWheelTextBG.transform.TweenPunchScaleButton();
            spinWheelText.color = Color.black;
            spinWheelGO.RemoveGrayscaleEffect();
            spinWheelText.margin = new Vector4(8, 0, 8, 5);
            spinWheelGO.transform.DOPunchRotation(new Vector3(0, 0, 5), 0.8f, 5, 1).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            spinWheelGO.transform.rotation = Quaternion.identity;
            spinWheelTextBG.sprite = Core.Instance.windowAtlas["bg_count"];
            spinWheelText.color = Color.white;
            spinWheelText.margin = new Vector4(8, 0, 8, 0);
            spinWheelGO.AddGrayscaleEffect();
        }

        // CancelInvoke before InvokeRepeating keeps a single ticker running, however often
        // UpdateView is called.
        loginBonusButton.gameObject.SetActive(Settings.cheatActivate || SaveManager.playerData.publicData.currentLevelPlayed >= 5);
        CancelInvoke("UpdateCooldownText");
        InvokeRepeating("UpdateCooldownText", 0, 1f);
    }

    /// <summary>
    /// The wheel readiness seen on the previous tick. UpdateCooldownText compares against it so
    /// that it calls UpdateView only when readiness changes.
    /// </summary>
    private bool wheelPrevStatus = false;
    /// <summary>
    /// Runs every second once UpdateView has started it. It shows the cashback countdown while an
    /// offer is active, and sets the wheel label to the spin prompt or to the time left until the
    /// next spin.
    /// </summary>
    private void UpdateCooldownText()
    {
        if (CashbackOffer.Instance.AnyOfferIsCurrentlyActive())
        {
            cashbackCountdownText.gameObject.SetActive(true);
            cashbackCountdownText.text = CashbackOffer.Instance.GetLatestCountdownText();
        }
        else
        {
            cashbackCountdownText.gameObject.SetActive(false);
        }

        bool isReady = FortuneWheel.Instance.WheelCooldownIsOver;
        spinWheelText.text = isReady ? LeanLocalization.GetTranslationText("spin") : Core.Instance.cooldownManager.GetCooldownTextFromTimeLeft(FortuneWheel.Instance.GetNextSpinTime(), true);

        // UpdateView restarts this ticker. wheelPrevStatus is updated afterwards, so the next tick
        // sees no change and doesn't call UpdateView again.
        if (wheelPrevStatus != isReady)
        {
            UpdateView();
        }

        wheelPrevStatus = isReady;
    }

    /// <summary>
    /// Blocks clicks and input at once, waits for the panels to finish tweening in, then plays the
    /// prestige particle. ShowEarnedPrestige lifts the block when the particle lands.
    /// </summary>
    public IEnumerator AnimateEarnedPrestige(int category, System.Action OnComplete)
    {
        blockClick = true;
        Core.Instance.blockInput = true;
        while (isUIAnimatingIn)
            yield return null;
        ShowEarnedPrestige(category, OnComplete);
    }

    /// <summary>
    /// Shows the start-of-scene windows strictly one after another. Between steps it waits until no
    /// dialogue is showing and no window with a non-empty name is active, so each window waits for
    /// the previous one to close. Some steps run once per run through static flags, some only on
    /// particular decorSessionCount values, and the rest whenever their condition holds.
    /// RemovePopUpCor and LoadM3 stop it.
    /// </summary>
    public IEnumerator CheckForPopUp()
    {
        while (Core.Instance.dialogueManager.IsShowing)
            yield return null;

        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;

#region LevelStar

        // The star flies from the play button to the star box while clicks and input are blocked.
        // The loop waits for the animation's callback, which bumps the box and refreshes the
        // badge.
        if (LevelStar.Instance.ShouldShowStarAnim)
        {
            bool tweeningStar = true;
            blockClick = true;
            Core.Instance.blockInput = true;

            GameObject effect = Instantiate(Resources.Load<GameObject>("Effects/EarnStarAnim"), Vector3.one, Quaternion.identity, uiCanvas.transform);

            LevelStar.Instance.ShowStarAnim(effect, playButton.transform, starBoxGO.transform, () =>
            {
                tweeningStar = false;
                starBoxGO.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f).OnComplete(() =>
                {
                    starBoxGO.transform.DOScale(Vector3.one, 0.1f);
                });
                UpdateView();
            });

            while (tweeningStar)
                yield return null;

            blockClick = false;
            Core.Instance.blockInput = false;
        }
#endregion

#region PlayButton

        // Once normal leveling has been passed, the play button switches to its hard look once.
        // The wait below lets that tween finish before tutorials are checked.
        if (LevelData.Instance.HasPassedNormalLeveling && !playButtonUpdated)
        {
            TweenChangePlayButton();
        }
#endregion

        while (updatingPlayButton)
            yield return null;

        Core.Instance.dialogueManager.CheckForAvailableTutorial();

        while (Core.Instance.dialogueManager.IsShowing)
            yield return null;

        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;


#region LoginInfo
        // needToShowLoginInfo holds a pending notice. The LoginSucceeds value opens the
        // already-linked window and any other positive value opens the linked window. The field is
        // then cleared and saved, so the notice shows only once.
        if (SaveManager.playerData.needToShowLoginInfo > 0)
        {
            if (SaveManager.playerData.needToShowLoginInfo == (int)LoginInfo.LoginSucceeds)
                Core.Instance.windowManager.ShowAlreadyLinkedFacebookAccountWindow();
            else
                Core.Instance.windowManager.ShowLinkedFacebookAccountWindow();

            SaveManager.playerData.needToShowLoginInfo = 0;
            SaveManager.SaveGame();
        }
#endregion

        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;

        bool dailyBonusShowed = false;

#region DailyBonus
        // The daily bonus needs server time, level 28 or cheats, and a last-shown time on an
        // earlier server date that isn't ahead of server time. This method doesn't update
        // lastDailyBonusShowed; dailyBonusShowed only records that the window opened on this pass,
        // for the join-page step.
        if (Core.Instance.timeManager.isServerTimeAvailable)
        {
            if (Settings.cheatActivate || SaveManager.playerData.publicData.currentLevelPlayed >= 28)
            {
                if (SaveManager.playerData.privateData.lastDailyBonusShowed.Date != Core.Instance.timeManager.serverTime.Date && SaveManager.playerData.privateData.lastDailyBonusShowed < Core.Instance.timeManager.serverTime)
                {
                    dailyBonusShowed = true;
                    TweenOutAllUI();
                    Core.Instance.windowManager.ShowWindow("Decor/WDailyBonus");
                }
            }
        }
#endregion

        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;

#region LoginBonus
        // Mirrors CheckLoginBonus: the window opens once the counter has reached the point where
        // CheckLoginBonus stops. That is the next table day, or 5 days past the last claim beyond
        // the end of the table.
        int maxDayLoginBonus = LoginBonusData.Instance.Rows[LoginBonusData.Instance.Rows.Count - 1]._Day;

        if (SaveManager.playerData.privateData.totalLoginDays >= maxDayLoginBonus)
        {
            if (SaveManager.playerData.privateData.totalLoginDays >= SaveManager.playerData.privateData.lastDayLoginBonusClaimed + 5)
            {
                Core.Instance.windowManager.ShowWindow("Decor/WLoginBonus");
            }
        }
        else
        {
            int index = LoginBonusData.Instance.Rows.Select(x => x._Day).ToList().IndexOf(SaveManager.playerData.privateData.lastDayLoginBonusClaimed) + 1;
            if (SaveManager.playerData.privateData.totalLoginDays >= LoginBonusData.Instance.Rows[index]._Day)
            {
                Core.Instance.windowManager.ShowWindow("Decor/WLoginBonus");
            }
        }
#endregion

        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;

#region Join Page
        // The join page opens only on the third scene load of a run (decorSessionCount 2), and
        // only if the daily bonus opened on that same load.
        if (dailyBonusShowed && !SaveManager.playerData.privateData.hasLikedPage && decorSessionCount == 2)
        {
            Core.Instance.windowManager.ShowWindow("AllScene/WJoinPage");
        }
#endregion

        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;

#region App Review
        // The review prompt needs level 21 and no review yet, and it can open on scene loads 1,
        // 11, 21 and so on.
        if (SaveManager.playerData.publicData.currentLevelPlayed >= 21 && decorSessionCount % 10 == 1 && !SaveManager.playerData.privateData.appReviewed)
        {
            Core.Instance.windowManager.ShowWindow("AllScene/WReviewApp");
        }
#endregion

        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;

        // Offers are activated on every pass, but the offer window opens on its own only on the
        // second scene load (decorSessionCount 1), and at most once per run.
        Core.Instance.specialOfferManager.ActivateAvailableOfferForButtonID();
        if (!alreadyShowSpecialOffer && Core.Instance.specialOfferManager.currentActiveOffer != null && decorSessionCount == 1)
        {
            Core.Instance.windowManager.ShowWindow("Decor/WOfferIAP", Core.Instance.specialOfferManager.currentActiveOffer);
            alreadyShowSpecialOffer = true;
        }
 
        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;

        if (justShowedInterstitialAds && !hasShowedRemoveAds && !SaveManager.playerData.privateData.noAdsStatus)
        {
            Core.Instance.windowManager.ShowWindow("Decor/WAdsRemoveOffer");
            hasShowedRemoveAds = true;
            justShowedInterstitialAds = false;
        }

        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;

        if (!hasShownInbox && Core.Instance.mailManager.HasNewAskLivesMail() && decorSessionCount == 2)
        {
            Core.Instance.windowManager.ShowWindow("Decor/WInbox", "mail");
            hasShownInbox = true;
        }

        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;
#region Click on LocalNotificatioID
        // A tapped local notification is handled once. -1 means there is none, and the id is reset
        // to -1 even for ids that aren't handled here.
        if (Core.Instance.localNotificationManager.clickedNotificationID != -1)
        {
            switch ((LocalNotificationID)Core.Instance.localNotificationManager.clickedNotificationID)
            {
                case LocalNotificationID.LifeFull:
                    Core.Instance.windowManager.ShowWindow("Decor/WMoreLives");
                    break;
                case LocalNotificationID.SpinWheel:
                    FortuneWheel.Instance.ShowSpinWheel();
                    break;
            }

            Core.Instance.localNotificationManager.clickedNotificationID = -1;
        }
#endregion

        // This wait also covers the spin wheel, which is tracked through FortuneWheel rather than
        // the window manager.
        while ((Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty) || FortuneWheel.Instance.IsShowingWindow)
            yield return null;

        // The weekly event window opens only on the first scene load of a run, when an unlocked
        // event is in progress and not yet complete.
        if (WeeklyEvent.Instance.Initialized && WeeklyEvent.Instance.IsAnyEventAvailable() && WeeklyEvent.Instance.HasUnlocked() && WeeklyEvent.Instance.currentActiveEvent.Status == EventStatus.OnProgress && decorSessionCount == 0 && !WeeklyEvent.Instance.currentActiveEvent.IsComplete())
        {
            TweenOutAllUI();
            Core.Instance.windowManager.ShowWindow("AllScene/WWeeklyEvent");
        }

        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;

        if (!alreadyLevelOfTheDay && Core.Instance.timeManager.isServerTimeAvailable &&
            LevelOfTheDay.Instance.Initialized && LevelOfTheDay.Instance.IsAnyEventAvailable() && LevelOfTheDay.Instance.HasUnlocked()
            && LevelOfTheDay.Instance.currentActiveEvent.Status == EventStatus.OnProgress && decorSessionCount == 0
            && !LevelOfTheDay.Instance.IsComplete())
        {
            TweenOutAllUI();
            Core.Instance.windowManager.ShowWindow("Decor/WLevelOfTheDay");
            alreadyLevelOfTheDay = true;
        }

        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;

        // Opens at most once per run, when server time is known and MovesCollector allows the
        // window.
        if (!alreadyShowMoveCollector && Core.Instance.timeManager.isServerTimeAvailable && MovesCollector.Instance.CanPopUpWindow())
        {
            TweenOutAllUI();
            Core.Instance.windowManager.ShowWindow("Decor/WMovesCollector", new WMovesCollector.WMovesCollectorData() { showWindowOnClosed = false }, false);
            alreadyShowMoveCollector = true;
        }

        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;

        // HasShowPopUp is set by the callback passed to ShowWindow, not at this point.
        if (!Core.Instance.whoopeeWednesdayManager.HasShowPopUp && Core.Instance.whoopeeWednesdayManager.isActive)
        {
            Core.Instance.windowManager.ShowWindow("Decor/WWhoopeewednesday", null, true, () =>
            {
                Core.Instance.whoopeeWednesdayManager.HasShowPopUp = true;
            });
        }

        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;

        if (!Core.Instance.mondayFundayManager.HasShowPopUp && Core.Instance.mondayFundayManager.isActive)
        {
            Core.Instance.windowManager.ShowWindow("Decor/WMondayFunday", null, true, () =>
            {
                Core.Instance.mondayFundayManager.HasShowPopUp = true;
            });
        }

        while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            yield return null;

        // Queued tournament windows run last, oldest first. Each action is removed after it runs
        // and the loop waits for its window to close, so entries added during a wait are also
        // handled.
        while (popUpActionList.Count > 0)
        {
            popUpActionList[0].Invoke();
            popUpActionList.RemoveAt(0);

            while (Core.Instance.windowManager.currentActiveWindow && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
                yield return null;
        }
    }

#region update
    // Update is called once per frame
    void Update()
    {
        // Keys are ignored while Core blocks input or a scene is loading.
        if (!Core.Instance.blockInput && !Core.Instance.isLoadingScene)
        {
            // Escape does nothing while the wheel or chest window is open. Otherwise it closes the
            // decor selection if it is open, and opens settings only when no window and no quest
            // prefab is active.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (FortuneWheel.Instance.IsShowingWindow || IAPChest.Instance.IsShowingWindow)
                {
                    return;
                }

                if (decorShopManager.decorShopPanel.gameObject.activeSelf)
                {
                    decorShopManager.HideDecorSelection();
                    return;
                }
                else if (Core.Instance.windowManager.currentActiveWindow == null && Core.Instance.whoopeeWednesdayManager.activePrefab == null && Core.Instance.mondayFundayManager.activePrefab == null)
                {
                    Core.Instance.tooltipManager.HideTooltipImmediately();
                    Core.Instance.windowManager.ShowWindow("AllScene/WSettings");
                }
            }

            else if (Input.GetKeyDown(KeyCode.Return) && Core.Instance.windowManager.currentActiveWindow != null && Core.Instance.windowManager.currentActiveWindow.name == "WChangeName")
            {
                // Enter confirms the name-entry window by broadcasting CompleteEnterName to it.
                Core.Instance.windowManager.currentActiveWindow.BroadcastMessage("CompleteEnterName");
            }

            // These keys act only when cheats are on. A adds coins and the reward parsed from the
            // string shown, and Z resets the last wheel spin so the wheel is ready again.
            if (Input.GetKeyDown(KeyCode.A))
            {
                if (Settings.cheatActivate)
                {
                    Core.Instance.coinsManager.Add(10000.50, true);
                    Utilities.AddRegular(Utilities.ParseRegular("60 infinite_life"));
                }
            }

            else if (Input.GetKeyDown(KeyCode.S))
                return;

            else if (Input.GetKeyDown(KeyCode.Z))
            {
                if (Settings.cheatActivate)
                {
                    FortuneWheel.Instance.LastSpin = Utilities.TimeStampMinValue;
                    SaveManager.SaveGame();
                }
            }
        }
    }
#endregion

    /// <summary>
    /// Stops the pop-up chain if it was started. Windows it has already opened stay open.
    /// </summary>
    public void RemovePopUpCor()
    {
        if(popUp != null)
            StopCoroutine(popUp);
    }

    /// <summary>
    /// Blocks clicks and input, flies a particle from the category's decor to the prestige panel,
    /// and adds one prestige immediately. When the particle lands, the panel shows the actual
    /// total, input is unblocked, dialogues receive prestige_filled and OnComplete runs.
    /// decorCategory must be a key of categoryIdxSpriteRenderersMap.
    /// </summary>
    public void ShowEarnedPrestige(int decorCategory, System.Action OnComplete)
    {
        blockClick = true;
        Core.Instance.blockInput = true;

        ShootParticleAnim particleObj = Instantiate(Resources.Load<GameObject>("Effects/Prestige Particle"), Vector3.one, Quaternion.identity, null).GetComponent<ShootParticleAnim>();
        particleObj.SetSourceAndTarget(decorController.categoryIdxSpriteRenderersMap[decorCategory].GetSpritePosition(), prestigePanel.transform.position);
        particleObj.Play(() =>
        {
            prestigePanel.UpdateValueToActualTotalValue();
            blockClick = false;
            Core.Instance.blockInput = false;
            Core.Instance.dialogueManager.DialogueEvent.Invoke("prestige_filled");
            OnComplete?.Invoke();
        });
        Core.Instance.prestigeManager.Add(1, false);
    }

    /// <summary>
    /// Leaves for match-3. It stops the pop-up chain and any pending tournament window and clears
    /// the queued pop-ups, which are static and would otherwise carry over to the next visit.
    /// Clicks and input stay blocked while LoadM3 runs.
    /// </summary>
    public void PlayM3()
    {
        isLoadingM3 = true;
        blockClick = true;
        RemovePopUpCor();
        popUpActionList.Clear();
        if(tournamentWindowCor != null)
            StopCoroutine(tournamentWindowCor);
        StartCoroutine(LoadM3());
        Core.Instance.blockInput = true;
    }

    /// <summary>
    /// Hides the glow lines and closes the decor selection panel, hides the shop bubble and its
    /// panels only when the shop is active, then tweens out the HUD panels. Full-screen windows are
    /// preceded by this call.
    /// </summary>
    public void TweenOutAllUI()
    {
        decorController.HideAllGlowingDecorLines();

        decorShopManager.decorShopPanel.gameObject.SetActive(false);
        if (decorShopManager.isActiveAndEnabled)
        {
            decorShopManager.HideDecorIconBubble();
            decorShopManager.backPanel.TweenOut();
            decorShopManager.coinPanel.TweenOut();
        }

        TweenOutAllPanel();
    }

    /// <summary>
    /// Restores what TweenOutAllUI hid, except the decor selection panel.
    /// </summary>
    public void TweenInAllUI()
    {
        TweenInAllPanel();
        decorShopManager.ShowDecorIconBubble();
        decorController.ShowAllGlowingDecorLines();
    }

    public Animator sketchRollAnimator;
    /// <summary>
    /// True while RollSketch plays; OnButtonClicked ignores clicks meanwhile.
    /// </summary>
    private bool isAnimatingSketch = false;
    /// <summary>
    /// Set during animations and the move to match-3. OnButtonClicked and OnCheatClicked return
    /// early while it is true.
    /// </summary>
    public bool blockClick;
    public Image sketchImage, shimmerDecorsBG, screenshotFlashEffect, loadingBG, loadingIcon;
    public TextMeshProUGUI cashbackCountdownText;
    private bool updatingPlayButton;

    /// <summary>
    /// Entry point for UI buttons, keyed by the name string each button passes. It is ignored while
    /// clicks are blocked, the sketch is rolling or any window is open. Otherwise it hides the
    /// tooltip, plays the click sound and dispatches on the name; an unknown name does nothing
    /// after the sound.
    /// </summary>
    public void OnButtonClicked(string name)
    {
        if (blockClick)
            return;
        
        if (isAnimatingSketch)
            return;

        if (Core.Instance.windowManager.currentActiveWindow != null)
            return;

        Core.Instance.tooltipManager.HideTooltipImmediately();
        SoundManager.PlaySFX("button_click");

        switch (name)
        {
            case "play":
                Core.Instance.dialogueManager.DialogueEvent.Invoke("play_button_clicked");
                // With no lives and no infinite life, the lives window opens. Otherwise the
                // max-level notice takes the click once per run unless the player opted out, and
                // only after that does the click start a normal level.
                if (LifeManager.Instance.CurrentLives <= 0 && !LifeManager.Instance.IsInfiniteLife)
                {
                    Core.Instance.windowManager.ShowWindow("Decor/WMoreLives");
                }
                else if (LevelData.Instance.HasPassedNormalLeveling && !hasShowedMaxLevelNotif && !SaveManager.playerData.privateData.dontShowMaxLevelNotif)
                {
                    hasShowedMaxLevelNotif = true;
                    Core.Instance.windowManager.ShowWindow("Decor/WMaxLevelNotif");
                    // The level reached is saved locally and pushed to the remote player data.
                    SaveManager.playerData.privateData.lastMaxLevelReached = LevelData.Instance.CurrentLevelCount;
                    SaveManager.SaveGame();
                    FirebaseManager.Instance.UpdatePlayerData(
                        new Dictionary<string, object>()
                        {
                            {
                                "private/av",
                                SaveManager.playerData.privateData.lastMaxLevelReached
                            }
                        }
                    );
                }
                else
                {
                    LevelData.Instance.CurrentLevelType = GameDetails.LevelType.Normal;

                    // When a quest event is active, the quest prefab opens instead of the
                    // head-start window. It needs scene objects named Canvas and Main Camera, and
                    // its window scales in on unscaled time before the jar or bar animation
                    // starts. WhoopeeWednesday wins when both are active.
                    if (Core.Instance.mondayFundayManager.isActive || Core.Instance.whoopeeWednesdayManager.isActive)
                    {
                        GameObject go = (GameObject)Instantiate(Resources.Load("DecorScene/quest/Parent"), Vector3.zero, Quaternion.identity);
                        WHeadStartBooster window = go.GetComponentInChildren<WHeadStartBooster>(true);
                        go.transform.localScale = Vector3.one;
                        GameObject.Find("Canvas").GetComponent<Canvas>().worldCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
                        window.transform.localScale = Vector3.zero;
                        window.gameObject.SetActive(true);

                        window.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InOutQuad).SetUpdate(true).OnComplete(() =>
                        {
                            // QUEST 
                            if (Core.Instance.whoopeeWednesdayManager.isActive)
                                go.GetComponentInChildren<WhoopeeWednesday>(true).ShowJar(0, 0, true);
                            else
                                go.GetComponentInChildren<MondayFunday>(true).ShowBar(false);
                        });
                    }
                    else
                    {
                        Core.Instance.windowManager.ShowWindow("Decor/WHeadStartBooster");
                    }
                }

                break;

            case "star":
                if (Core.Instance.dialogueManager.IsArrowShowing)
                {
                    Core.Instance.dialogueManager.HideArrow();
                }
                Core.Instance.windowManager.ShowWindow("Decor/WCoreLoop");
                break;

            case "star_box":
                // A full box opens its reward through LevelStar and refreshes the badge
                // afterwards, and the badge wobble is killed at once so it stops while the window
                // is open. Otherwise the info window opens.
                if (LevelStar.Instance.HasReachedBoxTarget())
                {
                    LevelStar.Instance.ShowWindow(() => 
                    {
                        UpdateView();
                    });
                    starBoxIcon.transform.DOKill();
                    starBoxTextBG.transform.DOKill();
                }
                else
                {
                    Core.Instance.windowManager.ShowWindow("Decor/WStarBoxInfo");
                }
                break;

            case "achievement":
                Core.Instance.windowManager.ShowWindow("Decor/WAchievement");
                break;

            case "observe":
                // Observe mode hides the shop hints and lets ObserveMode run until observing is
                // cleared.
                observing = true;
                decorShopManager.HideDecorSelection();
                decorShopManager.HideDecorIconBubble();
                StartCoroutine(ObserveMode());
                break;

            case "settings":
                Core.Instance.windowManager.ShowWindow("AllScene/WSettings");
                break;

            case "screenshot":
                TakeScreenshot();
                break;

            case "room":
                Core.Instance.windowManager.ShowWindow("Decor/WDecorRooms");
                break;

            case "prestige":
                Core.Instance.windowManager.ShowWindow("Decor/WPrestige");
                break;

            case "add_prestige":
                Core.Instance.prestigeManager.Add(1, false);
                break;

            case "exit_observe":
                observing = false;
                break;

            case "changeroom":
                Core.Instance.windowManager.ShowWindow("Decor/WChangeRoom");
                break;

            case "sketch":
                // RollSketch sets isAnimatingSketch, so further clicks are ignored until the paper
                // has rolled back.
                StartCoroutine(RollSketch());
                Core.Instance.dialogueManager.DialogueEvent.Invoke("sketch_button_clicked");
                break;

            case "spinwheel":
                TweenOutAllUI();
                FortuneWheel.Instance.ShowSpinWheel();
                break;

            case "lives":
                Core.Instance.windowManager.ShowWindow("Decor/WMoreLives");
                break;

            case "mail":
                Core.Instance.windowManager.ShowWindow("Decor/WInbox", "mail");
                break;

            case "shop":
                Core.Instance.windowManager.ShowWindow("Decor/WShop");
                break;

            case "login bonus":
                Core.Instance.windowManager.ShowWindow("Decor/WLoginBonus");
                WrapperClass.LogEvent("Click Login Bonus", null , true);
                break;
        }
    }

    /// <summary>
    /// Hides the observe overlay, slides the screenshot panel away and hides the cursor, then
    /// flashes white (to 0.8 alpha in 0.1 seconds and back to 0 in 0.2 seconds) before capturing.
    /// The capture callback ends observe mode, restores the cursor and opens the saved-screenshot
    /// window.
    /// </summary>
    private void TakeScreenshot()
    {
        observeLayer.gameObject.SetActive(false);

        screenshotPanel.TweenOut(() =>
        {
            Cursor.visible = false;
            Core.Instance.UpdateCursor();
            screenshotFlashEffect.color = new Color(1, 1, 1, 0);
            screenshotFlashEffect.gameObject.SetActive(true);
            SoundManager.PlaySFX("camera_shutter");

            screenshotFlashEffect.DOFade(0.8f, 0.1f).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                screenshotFlashEffect.DOFade(0f, 0.2f).OnComplete(() =>
                {
                    screenshotFlashEffect.gameObject.SetActive(false);

                    Core.Instance.screenshot.TakeScreenshot(path =>
                    {
                        observing = false;
                        Core.Instance.UpdateCursor();
                        Cursor.visible = true;
                        Core.Instance.windowManager.ShowWindow("Decor/WScreenshotSaved", new Windows.Decor.ScreenshotData() { sprite = Core.Instance.screenshot.GetLastScreenshotSprite(), filePath = path });
                    });
                });
            });
        });
    }

    /// <summary>
    /// Cheat buttons are ignored while clicks are blocked or cheats are off. coin_cheat adds 1000
    /// coins and gem_cheat adds 100 gems.
    /// </summary>
    public void OnCheatClicked(string name)
    {
        if (blockClick)
            return;

        if (!Settings.cheatActivate)
            return;

        switch (name)
        {
            case "coin_cheat":
                Core.Instance.coinsManager.Add(1000, true);
                break;
            case "gem_cheat":
                Core.Instance.gemsManager.Add(100, true);
                break;
        }
    }

    /// <summary>
    /// Swaps the HUD for the screenshot panel (except for one publisher setting) and waits for the
    /// bottom panel's tween, so the overlay appears only after the HUD is gone. It then pulses the
    /// observe text until observing turns false, and restores everything.
    /// </summary>
    private IEnumerator ObserveMode()
    {
        TweenOutAllPanel();
        if (Settings.publisher != Publisher.LORVOZA)
        {
            screenshotPanel.TweenIn();
        }
        decorShopManager.HideDecorIconBubble();
        decorController.HideAllGlowingDecorLines();

        while (bottomPanel.isTweening)
            yield return null;

        observeLayer.gameObject.SetActive(true);
        observeText.color = new Color(1, 1, 1, 0);
        observeText.DOFade(1f, 1f).SetLoops(-1, LoopType.Yoyo);

        while (observing)
            yield return null;

        // The looping pulse is killed first, otherwise it would keep running alongside the
        // fade-out.
        observeText.DOKill();
        observeText.DOFade(0f, 0.8f).OnComplete(() =>
        {
            observeLayer.gameObject.SetActive(false);
        });

        TweenInAllPanel();
        if (Settings.publisher != Publisher.LORVOZA)
        {
            screenshotPanel.TweenOut();
        }
        decorShopManager.ShowDecorIconBubble();
        decorController.ShowAllGlowingDecorLines();

    }

    public void checkCanBuyDecor()
    {

    }

    /// <summary>
    /// Captures the room, shows the loading screen, charges the cost of the chosen level type and
    /// loads the match-3 scene.
    /// </summary>
    public IEnumerator LoadM3()
    {
        // The pop-up chain is stopped, and any named window it left open is closed, before the
        // room is captured.
        if (popUp != null)
        {
            StopCoroutine(popUp);
            if (Core.Instance.windowManager.currentActiveWindow != null && Core.Instance.windowManager.currentActiveWindow.name != string.Empty)
            {
                Core.Instance.windowManager.CloseActiveWindow();
            }
        }

        // The top-layer canvas, tooltips, coin effects and cursor are hidden so the capture shows
        // only the room. The end-of-frame wait makes the screen read happen after rendering.
        Core.Instance.topLayerCanvasGO.gameObject.SetActive(false);
        Core.Instance.tooltipManager.KillAllTweenAndDeactive();
        Core.Instance.coinsManager.KillAllTweenAndDeactive();

        while (decorShopManager.isActiveAndEnabled && decorShopManager.isHidingBubble)
            yield return null;

        Cursor.visible = false;
        Core.Instance.UpdateCursor();
        yield return new WaitForEndOfFrame();

        // The capture becomes a full-size sprite with a centred pivot at 100 pixels per unit,
        // stored in the static currentDecorSprite, which outlives this scene.
        Texture2D tex = Core.Instance.screenshot.GetTexture2dFromScreen();
        currentDecorSprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100.0f);

        Core.Instance.UpdateCursor();
        Cursor.visible = true;
        Core.Instance.tooltipManager.KillAllTweenAndDeactive();
        Core.Instance.coinsManager.KillAllTweenAndDeactive();
        Core.Instance.topLayerCanvasGO.gameObject.SetActive(true);

        bool canMoveToNextScene = false;

        // The loading background and panel move to the top-layer canvas, and the icon slides down
        // from one background height above.
        loadingBG.gameObject.SetActive(true);
        loadingIcon.gameObject.SetActive(true);
        loadingBG.transform.SetParent(Core.Instance.topLayerCanvasGO.transform);
        loadingIcon.transform.localPosition = new Vector3(0f, loadingBG.GetComponent<RectTransform>().rect.height, 0f);
        loadingBG.DOFade(0.6f, 0.5f);
        loadingIcon.transform.DOLocalMoveY(0f, 0.5f);
        loadingPanel.transform.SetParent(Core.Instance.topLayerCanvasGO.transform);
        loadingPanel.TweenIn();

        while (loadingPanel.isTweening)
            yield return null;

        // The cost of playing is taken here, after the loading panel has tweened in: a life plus
        // UpdateQuestStatus(-1) for a normal level, a bypass for a weekly-event level, or
        // PlayLevel for the level of the day.
        if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal)
        {
            LifeManager.Instance.ReducesLives(1);
            Core.Instance.mondayFundayManager.UpdateQuestStatus(-1);
        }
        else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.WeeklyEvent)
        {
            EventBypass.Instance.ReduceBypass(1, true);
        }
        else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay)
        {
            LevelOfTheDay.Instance.PlayLevel();
        }

        yield return new WaitForSeconds(1);
        // The predicate given to LoadScene returns canMoveToNextScene, which turns true only after
        // the 3-second wait and the 0.4-second icon slide-out below. Counting the 1-second wait
        // above, that is at least about 4.4 seconds after the loading panel settles. The last
        // callback unblocks input and destroys the loading panel and background.
        Core.Instance.LoadScene(SceneID.Match3Scene, () => 
        {
            return canMoveToNextScene;
        }, null, (obj) => 
        {
            Core.Instance.blockInput = false;
            Destroy(loadingPanel.gameObject);
            Destroy(loadingBG.gameObject);
        });
        yield return new WaitForSeconds(3f);
        loadingBG.DOFade(0f, 0.5f);

        loadingIcon.transform.DOLocalMoveY(loadingBG.GetComponent<RectTransform>().rect.height, 0.4f).OnComplete(() =>
        {
            canMoveToNextScene = true;
        });
    }

    /// <summary>
    /// Prevents ShowTransformation from running twice at once: a second start ends immediately
    /// while one is running.
    /// </summary>
    private bool transformInProgress = false;

    /// <summary>
    /// The room makeover started by the show_transformation dialogue action. It shows the room with
    /// default decor ("before"), rolls the sketch open ("planned"), then rolls it closed and fades
    /// in each bought item in purchase order ("after"). It then captures the finished room for the
    /// shimmer, can save a screenshot, fires show_transformation_complete, and animates the next
    /// room's unlock when one exists. Each stage waits for a tap.
    /// </summary>
    private IEnumerator ShowTransformation()
    {
        if (transformInProgress)
            yield break;

        transformInProgress = true;

        transformationPanel.gameObject.SetActive(true);

        bool clicked = false;
        // A tap on the panel sets clicked, and each wait resets it after it fires, so every stage
        // needs a new tap.
        PointerEventDispatcher pointerEvent = transformationPanel.GetComponent<PointerEventDispatcher>();
        pointerEvent.PointerClick = (GameObject go) =>
        {
            SoundManager.PlaySFX("button_click");
            clicked = true;
        };

        // These children are found by name path, so the panel must keep these object names.
        GameObject textContainer = transformationPanel.transform.Find("Text Container").gameObject;
        TextMeshProUGUI tmp = textContainer.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI tapToContinueText = transformationPanel.transform.Find("Tap To Continue Container/Tap To Continue Text").GetComponent<TextMeshProUGUI>();
        GameObject tapToContinueContainer = transformationPanel.transform.Find("Tap To Continue Container").gameObject;
        Image blackPanelImage = transformationPanel.transform.Find("Black Panel").GetComponent<Image>();

        textContainer.SetActive(false);
        tapToContinueContainer.SetActive(false);

        blackPanelImage.color = new Color(0, 0, 0, 0);
        blackPanelImage.DOFade(1, 1);

        // DOFade finishes exactly on its target, so waiting for alpha 1 waits for the whole fade.
        while (blackPanelImage.color.a != 1)
            yield return null;

        yield return new WaitForEndOfFrame();
        // While the screen is black, the UI and the dialogue are hidden and the decor is reset to
        // its defaults for the before view.
        uiCanvas.gameObject.SetActive(false);
        Core.Instance.dialogueManager.gameObject.SetActive(false);
        decorController.ChangeDecorsToDefault();

        tmp.text = LeanLocalization.GetTranslationText("before");
        textContainer.SetActive(true);

        blackPanelImage.color = new Color(0, 0, 0, 1);
        blackPanelImage.DOFade(0, 1);

        while (blackPanelImage.color.a != 0)
            yield return null;

        tapToContinueContainer.SetActive(true);
        tapToContinueText.DOFade(0.5f, 1).SetLoops(-1, LoopType.Yoyo);
        // The panel is registered as unblockable while waiting for the tap and removed straight
        // after.
        Core.Instance.SetUnblockableObject(transformationPanel.gameObject);

        while (!clicked)
            yield return null;

        tapToContinueText.DOKill();
        tapToContinueContainer.SetActive(false);
        Core.Instance.RemoveUnblockableObject(transformationPanel.gameObject);
        clicked = false;

        sketchRollAnimator.gameObject.SetActive(true);
        sketchRollAnimator.transform.SetAsLastSibling();

        // The wait first lets the animator enter paper_roll_reverse, then holds until that state
        // finishes or is left.
        int animHash = Animator.StringToHash("paper_roll_reverse");
        sketchRollAnimator.Play("paper_roll_reverse");

        SoundManager.PlaySFX("scroll_open");

        while (sketchRollAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash != animHash)
            yield return null;

        while (sketchRollAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f && 
            sketchRollAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash == animHash)
        {
            yield return null;
        }

        tmp.text = LeanLocalization.GetTranslationText("planned");
        transformationPanel.transform.SetAsLastSibling();

        tmp.color = new Color(1, 1, 1, 0);
        tmp.DOFade(1, 1);

        while (Mathf.Approximately(tmp.color.a, 1) )
            yield return null;

        // The clone keeps the default-looking room at the same sibling index while the original
        // switches to the player's chosen variants.
        DecorController defaultDecorController = decorController.Clone();
        defaultDecorController.transform.SetSiblingIndex(decorController.transform.GetSiblingIndex());
        tapToContinueText.color = new Color(1, 1, 1, 1);
        tapToContinueContainer.SetActive(true);
        tapToContinueText.DOFade(0.5f, 1).SetLoops(-1, LoopType.Yoyo);
        Core.Instance.SetUnblockableObject(transformationPanel.gameObject);

        // Change decor to new design, but still faded out
        foreach (int key in decorController.categoryIdxSpriteRenderersMap.Keys)
        {
            // Each category gets the variant in use from the decor manager and is rebuilt and
            // shown, but its sprites start fully transparent with a raised sorting order.
            decorController.categoryIdxSpriteRenderersMap[key].SetData(key, Core.Instance.decorManager.GetVariantInUse(key));
            decorController.categoryIdxSpriteRenderersMap[key].Init();
            decorController.categoryIdxSpriteRenderersMap[key].UpdateView();
            decorController.categoryIdxSpriteRenderersMap[key].gameObject.SetActive(true);

            SpriteRenderer[] decorSpriteRenderer = decorController.categoryIdxSpriteRenderersMap[key].GetComponentsInChildren<SpriteRenderer>();
            SpriteRenderer[] defaultDecorSpriteRenderer = decorController.categoryIdxSpriteRenderersMap[key].GetComponentsInChildren<SpriteRenderer>();

            for (int i = 0; i < decorSpriteRenderer.Length; i++)
            {
                decorSpriteRenderer[i].color = new Color(decorSpriteRenderer[i].color.r, decorSpriteRenderer[i].color.g, decorSpriteRenderer[i].color.b, 0);
                decorSpriteRenderer[i].sortingOrder = 6 + decorSpriteRenderer[i].sortingOrder;

                defaultDecorSpriteRenderer[i].color = new Color(decorSpriteRenderer[i].color.r, decorSpriteRenderer[i].color.g, decorSpriteRenderer[i].color.b, 0);
                defaultDecorSpriteRenderer[i].sortingOrder = 3 + decorSpriteRenderer[i].sortingOrder;
            }
        }

        yield return new WaitForSeconds(1);

        while (!clicked)
            yield return null;

        tapToContinueText.DOKill();
        tapToContinueContainer.SetActive(false);
        Core.Instance.RemoveUnblockableObject(transformationPanel.gameObject);
        clicked = false;
        // The cursor stays hidden through the reveal and the capture that follows; it is shown
        // again after the screenshot step.
        Cursor.visible = false;
        Core.Instance.UpdateCursor();
        yield return new WaitForEndOfFrame();

        sketchRollAnimator.transform.SetAsLastSibling();
        tmp.text = LeanLocalization.GetTranslationText("after");
        animHash = Animator.StringToHash("paper_roll");
        sketchRollAnimator.Play("paper_roll");

        SoundManager.PlaySFX("scroll_open");

        while (sketchRollAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash != animHash)
            yield return null;

        while (sketchRollAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f &&
            sketchRollAnimator.GetCurrentAnimatorStateInfo(0).shortNameHash == animHash)
        {
            yield return null;
        }

        yield return new WaitForEndOfFrame();

        // One WaitForSeconds is reused for every item, which spaces the reveals 0.3 seconds apart.
        WaitForSeconds wfs = new WaitForSeconds(0.3f);

        // Items appear in the order they were bought for the current room, and every id must be a
        // category key in both controllers. Floor and wall items (matched by name in any case)
        // don't fade out their default copy. Every item fades in its new variant with a burst
        // effect and a sound at its position.
        for (int i = 0; i < SaveManager.playerData.privateData.decorBoughtOrder[SaveManager.playerData.publicData.currentRoom].Count; i++)
        {
            DecorItemsController decorItemsController = decorController.categoryIdxSpriteRenderersMap[SaveManager.playerData.privateData.decorBoughtOrder[SaveManager.playerData.publicData.currentRoom][i]];
            DecorItemsController defaultDecorItemsController = defaultDecorController.categoryIdxSpriteRenderersMap[SaveManager.playerData.privateData.decorBoughtOrder[SaveManager.playerData.publicData.currentRoom][i]];

            SpriteRenderer[] spriteRenderers = decorItemsController.GetComponentsInChildren<SpriteRenderer>();
            SpriteRenderer[] defaultSpriteRenderer = defaultDecorItemsController.GetComponentsInChildren<SpriteRenderer>();

            if (decorItemsController.CategoryName.ToLower() != "floor" && decorItemsController.CategoryName.ToLower() != "wall")
            {
                // Fade Out Default Data
                foreach (SpriteRenderer sr in defaultSpriteRenderer)
                {
                    StartCoroutine(FadeOut(sr));
                }
            }

            // Fade In New Data
            foreach (SpriteRenderer sr in spriteRenderers)
            {
                StartCoroutine(FadeIn(sr));
            }

            DecorBoughtEffect.Instance.Show(decorController.categoryIdxSpriteRenderersMap[SaveManager.playerData.privateData.decorBoughtOrder[SaveManager.playerData.publicData.currentRoom][i]].GetSpritePosition());
            SoundManager.PlaySFX("show_furniture");
            yield return wfs;
        }

        yield return new WaitForSeconds(1);

        textContainer.SetActive(false);

        // The default copy is destroyed and the real decor refreshed before the finished room is
        // captured.
        Destroy(defaultDecorController.gameObject);
        decorController.UpdateView();

        yield return new WaitForEndOfFrame();

        // The capture replaces currentDecorSprite and is stretched full-screen as the first child
        // of the top-layer canvas for 2.5 seconds, then moved back to the UI canvas and hidden.
        Texture2D tex = Core.Instance.screenshot.GetTexture2dFromScreen();
        currentDecorSprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100.0f);
        shimmerDecorsBG.sprite = currentDecorSprite;
        shimmerDecorsBG.gameObject.SetActive(true);
        shimmerDecorsBG.transform.SetParent(Core.Instance.topLayerCanvasGO.transform, true);
        shimmerDecorsBG.transform.SetAsFirstSibling();

        RectTransform rt = shimmerDecorsBG.GetComponent<RectTransform>();

        rt.localScale = Vector3.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;

        SoundManager.PlaySFX("room_makeover");

        yield return new WaitForSeconds(2.5f);

        shimmerDecorsBG.gameObject.SetActive(false);
        shimmerDecorsBG.transform.SetParent(uiCanvas.transform);
        shimmerDecorsBG.transform.SetAsLastSibling();

        // Except for one publisher setting, a flash plays and the room is saved as a screenshot,
        // and the sequence waits until the saved window's closedAction runs.
        if (Settings.publisher != Publisher.LORVOZA)
        {
            screenshotFlashEffect.color = new Color(1, 1, 1, 0);
            screenshotFlashEffect.gameObject.SetActive(true);
            screenshotFlashEffect.transform.SetParent(Core.Instance.topLayerCanvasGO.transform, true);
            screenshotFlashEffect.transform.SetAsLastSibling();
            rt = screenshotFlashEffect.GetComponent<RectTransform>();

            rt.localScale = Vector3.one;
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;
            SoundManager.PlaySFX("camera_shutter");

            screenshotFlashEffect.DOFade(0.8f, 0.1f).SetEase(Ease.OutExpo).OnComplete(() => {
                screenshotFlashEffect.DOFade(0f, 0.2f).OnComplete(() => {
                    screenshotFlashEffect.gameObject.SetActive(false);
                });
            });

            // The flash's fade chain deactivates the object at the end, so this loop waits for the
            // whole flash.
            while (screenshotFlashEffect.gameObject.activeSelf)
                yield return null;

            screenshotFlashEffect.transform.SetParent(uiCanvas.transform);
            screenshotFlashEffect.transform.SetAsLastSibling();
            rt.localScale = Vector3.one;
            rt.offsetMin = Vector2.zero;
            rt.offsetMax = Vector2.zero;

            bool screenshotCompleted = false;
            Core.Instance.screenshot.TakeScreenshot(path =>
            {
                observing = false;
                Core.Instance.UpdateCursor();
                Cursor.visible = true;
                GameObject wshotsaved = Core.Instance.windowManager.ShowWindow("Decor/WScreenshotSaved", new Windows.Decor.ScreenshotData()
                {
                    sprite = Core.Instance.screenshot.GetLastScreenshotSprite(),
                    filePath = path,
                    closedAction = () => { screenshotCompleted = true; }
                });
                Core.Instance.SetUnblockableObject(wshotsaved);
            });

            while (!screenshotCompleted)
                yield return null;
        }
        else
        {
            Core.Instance.UpdateCursor();
            Cursor.visible = true;
        }

        tapToContinueText.color = new Color(1, 1, 1, 1);

        textContainer.SetActive(true);
        tapToContinueContainer.SetActive(true);
        tapToContinueText.DOFade(0.5f, 1).SetLoops(-1, LoopType.Yoyo);
        Core.Instance.SetUnblockableObject(transformationPanel.gameObject);

        while (!clicked)
            yield return null;

        tapToContinueText.DOKill();
        Core.Instance.RemoveUnblockableObject(transformationPanel.gameObject);
        transformationPanel.gameObject.SetActive(false);
        Core.Instance.dialogueManager.DialogueEvent.Invoke("show_transformation_complete");

        WrapperClass.LogEvent("Room Complete", new Dictionary<string, object>() { { "Room" , SaveManager.playerData.publicData.currentRoom}}, true);

        // Waits until no dialogue is current (id -1) before going on to the next room.
        while (Core.Instance.dialogueManager.currentDialogueId != -1)
            yield return null;

        // Runs only when a room after the current one exists in roomUnlocked.
        if (SaveManager.playerData.publicData.currentRoom + 1 < SaveManager.playerData.publicData.roomUnlocked.Count)
        {
            Core.Instance.blockInput = true;

            // The room picker is instantiated here and handed to ShowWindow, so its scroll
            // controllers can be driven directly.
            WChangeRoom changeRoomWindow = Instantiate(Resources.Load<WChangeRoom>("Windows/Decor/WChangeRoom"));
            Core.Instance.windowManager.ShowWindow(changeRoomWindow.GetComponent<WindowController>());

            yield return null;
            changeRoomWindow.scrollViewPositionController.ScrollTo(SaveManager.playerData.publicData.currentRoom + 1, 1.5f);

            // time counts from the start of the 1.5-second scroll. The wait for the next room's
            // cell adds to it, the unlock animation is held at speed 0 until the total reaches
            // 1.5, and then it plays. A cell found after 0.6 seconds is held for another 0.9
            // seconds.
            float time = 0;

            while (changeRoomWindow.scrollViewController.GetCellByIndex(SaveManager.playerData.publicData.currentRoom + 1) == null)
            {
                time += Time.deltaTime;
                yield return null;
            }


            ClientScrollViewCell cell = changeRoomWindow.scrollViewController.GetCellByIndex(SaveManager.playerData.publicData.currentRoom + 1);
            Animation anim = cell.GetComponent<Animation>();
            anim.Play("UnlockNewClientAnim");
            anim["UnlockNewClientAnim"].normalizedSpeed = 0.1f;
            anim["UnlockNewClientAnim"].speed = 0f;
            while (time < 1.5f)
            {
                time = System.Math.Min(1.5f, time + Time.deltaTime);
                yield return null;
            }
            anim["UnlockNewClientAnim"].speed = 1f;

            yield return new WaitForSeconds(1.5f);
            Core.Instance.blockInput = false;
        }
        transformInProgress = false;
    }

    /// <summary>
    /// Each frame moves the alpha toward 1 by a fraction equal to the time elapsed so far, starting
    /// from the current alpha, for about one second. At 0.5 seconds, half of the remaining gap
    /// closes in that frame; the first frame leaves the alpha unchanged because the fraction is 0.
    /// </summary>
    private IEnumerator FadeIn(SpriteRenderer spriteRenderer)
    {
        float time = 0f;
        while (time < 1f)
        {
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, Mathf.Lerp(spriteRenderer.color.a, 1, time));
            time += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Works like FadeIn, but toward alpha 0.
    /// </summary>
    private IEnumerator FadeOut(SpriteRenderer spriteRenderer)
    {
        float time = 0f;
        while (time < 1f)
        {
            spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, Mathf.Lerp(spriteRenderer.color.a, 0, time));
            time += Time.deltaTime;
            yield return null;
        }
    }
    /// <summary>
    /// Loading-screen icons, indexed by level in Start; the list must not be empty.
    /// </summary>
    public System.Collections.Generic.List<Sprite> loadingSprites;

    /// <summary>
    /// Opens the sketch, holds it for 4 seconds and rolls it closed. One frame is yielded after
    /// each Play so the state info reflects the new state, and each wait also ends if the animator
    /// object is deactivated. Dialogues receive paper_roll_anim_complete at the end.
    /// </summary>
    private IEnumerator RollSketch()
    {
        isAnimatingSketch = true;

        sketchRollAnimator.gameObject.SetActive(true);

        sketchRollAnimator.Play("paper_roll_reverse");
        yield return null;
        AnimatorStateInfo state = sketchRollAnimator.GetCurrentAnimatorStateInfo(0);
        while (state.IsName("paper_roll_reverse") &&  state.normalizedTime < 1 && sketchRollAnimator.gameObject.activeSelf)
        {
            yield return null;
            state = sketchRollAnimator.GetCurrentAnimatorStateInfo(0);
        }

        SoundManager.PlaySFX("scroll_open");

        yield return new WaitForSeconds(4);

        sketchRollAnimator.Play("paper_roll");
        yield return null;
        state = sketchRollAnimator.GetCurrentAnimatorStateInfo(0);
        while (state.IsName("paper_roll") && state.normalizedTime < 1 && sketchRollAnimator.gameObject.activeSelf)
        {
            yield return null;
            state = sketchRollAnimator.GetCurrentAnimatorStateInfo(0);
        }

        SoundManager.PlaySFX("scroll_open");

        isAnimatingSketch = false;
        Core.Instance.dialogueManager.DialogueEvent.Invoke("paper_roll_anim_complete");
    }

    /// <summary>
    /// Hooks up the dialogue, lives and localization events; OnDisable removes the same handlers.
    /// </summary>
    private void OnEnable()
    {
        Core.Instance.dialogueManager.DialogueActionEvent.AddListener(OnDialogueActionTriggered);
        Core.Instance.dialogueManager.DialogueShow += OnDialogueShow;
        Core.Instance.dialogueManager.DialogueEnded += OnDialogueEnded;
        LifeManager.Instance.TimeUpdated += OnLivesTimeUpdated;

        LeanLocalization.OnLocalizationChanged += OnLocalizationChanged;
    }

    /// <summary>
    /// The lives counter, worded as WMoreLives words it: the count (hidden while lives are infinite)
    /// and the next life's time, "Full", or the infinite life's time left.
    /// </summary>
    private void OnLivesTimeUpdated(TimeSpan nextLife)
    {
        LifeManager lives = LifeManager.Instance;
        livesText.gameObject.SetActive(!lives.IsInfiniteLife);
        livesText.text = lives.CurrentLives.ToString();
        livesTimeText.text = lives.IsFull && !lives.IsInfiniteLife ? LeanLocalization.GetTranslationText("full")
            : Core.Instance.cooldownManager.GetCooldownTextFromTimeLeft(lives.IsInfiniteLife ? lives.GetInfiniteLiveTimeLeft() : nextLife.TotalSeconds);
    }

    /// <summary>
    /// Restores the UI after a dialogue ends, but only in the Decor scene with a canvas and not
    /// while leaving for match-3. The shop bubble and the glow lines come back only when the decor
    /// selection panel is closed and their objects are active.
    /// </summary>
    private void OnDialogueEnded(int id)
    {
        if (SceneManager.GetActiveScene().buildIndex == (int)SceneID.Decor && uiCanvas != null)
        {
            if (isLoadingM3)
                return;

            uiCanvas.gameObject.SetActive(true);

            if (!decorShopManager.decorShopPanel.gameObject.activeSelf)
            {
                if (decorShopManager.isActiveAndEnabled)
                {
                    decorShopManager.ShowDecorIconBubble();
                }
                if (decorController.isActiveAndEnabled)
                {
                    decorController.ShowAllGlowingDecorLines();
                }
            }
        }
    }

    /// <summary>
    /// The localization handler is removed in every case. The rest are skipped while Core reports
    /// that the app is quitting, and the tournament handlers are detached here as in OnDestroy.
    /// </summary>
    private void OnDisable()
    {
        LeanLocalization.OnLocalizationChanged -= OnLocalizationChanged;

        if (Core.isQuitting)
            return;

        Core.Instance.dialogueManager.DialogueActionEvent.RemoveListener(OnDialogueActionTriggered);
        Core.Instance.dialogueManager.DialogueShow -= OnDialogueShow;
        Core.Instance.dialogueManager.DialogueEnded -= OnDialogueEnded;
        LifeManager.Instance.TimeUpdated -= OnLivesTimeUpdated;
        List<TournamentData> t = Core.Instance.tournamentManager.GetAllTournamentData();
        Core.Instance.tournamentManager.NewTournamentAdded -= OnNewTournamentAdded;
        Core.Instance.tournamentManager.NewTournamentCountdownStarted -= CheckIfNeedToShowTournamentButton;
        for (int i = 0; i < t.Count; i++)
        {
            if (t[i] != null)
            {
                t[i].TournamentUserDataFetched -= CheckIfNeedToShowTournamentButton;
                t[i].MyTournamentDataChanged -= OnMyTournamentDataChanged;
            }
        }
    }

    /// <summary>
    /// Reapplies the localized badge texts, such as open.
    /// </summary>
    private void OnLocalizationChanged()
    {
        UpdateView();
    }

    /// <summary>
    /// Dialogues in "dialog" mode (any case) hide the whole UI canvas and the shop's decor hints.
    /// Any other mode shows the canvas and, when the selection panel is closed, restores the hints,
    /// skipping the bubble if it is already showing.
    /// </summary>
    private void OnDialogueShow(DialogueDataRow data)
    {
        if (data._Mode.ToLower() == "dialog")
        {
            uiCanvas.gameObject.SetActive(false);

            if (decorShopManager.isActiveAndEnabled)
            {
                decorShopManager.HideDecorIconBubble();
            }
            if (decorController.isActiveAndEnabled)
            {
                decorController.HideAllGlowingDecorLines();
            }
        }
        else
        {
            uiCanvas.gameObject.SetActive(true);

            if (!decorShopManager.decorShopPanel.gameObject.activeSelf)
            {
                if (decorShopManager.isActiveAndEnabled && !decorShopManager.isBubbleShow)
                {
                    decorShopManager.ShowDecorIconBubble();
                }
                if (decorController.isActiveAndEnabled)
                {
                    decorController.ShowAllGlowingDecorLines();
                }
            }
        }
    }

    /// <summary>
    /// Handles named dialogue actions; unknown actions are ignored.
    /// </summary>
    private void OnDialogueActionTriggered(string action)
    {
        switch (action)
        {
            case "show_transformation":
                StartCoroutine(ShowTransformation());
                break;
            case "tween_in_ui":
                uiCanvas.gameObject.SetActive(true);

                TweenInAllPanel();
                break;
            case "hide_highlight":
                Core.Instance.dialogueManager.HideHighlight();
                break;
            default:
                break;
        }
    }
}
