/*
 * Bootstraps and holds the game's shared services from one persistent object. InitCor runs once:
 * it reads the game details file, then waits on each static data table in turn, then builds the
 * persistent canvases, the manager components, the sprite atlases and the sound and analytics
 * setup, and saves. Remote content comes in through asset bundles. On Amazon it runs inside
 * InitCor from a local manifest. Elsewhere OnUserSignedIn starts it after Firebase sign-in, and
 * LoadBundleData then writes each data file into its table and pushes changed player data. Scene
 * changes go through LoadScene and AsynchronousLoad, which keep input blocking and canvas cameras
 * working across scenes. The unblockable sets let chosen objects stay clickable while blockInput
 * is on.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using FirebaseBackend;
using DG.Tweening;
using TMPro;
using Firebase.Messaging;
using Firebase.DynamicLinks;
using Firebase.InstanceId;
using ABM;
using Newtonsoft.Json;
using System;
using Lean.Localization;
using UnityEngine.UI;

/// <summary>
/// Single persistent hub that other code reaches through Core.Instance. Its manager fields are
/// filled during InitCor, so they are null until initialization has finished.
/// </summary>
public class Core : Singleton<Core>
{
    public TooltipManager tooltipManager;
    public WindowManager windowManager;
    public CoinsManager coinsManager;
    public GemsManager gemsManager;
    public PrestigeManager prestigeManager;
    public CooldownManager cooldownManager;
    public TimeManager timeManager;
    public Screenshot screenshot;
    public DecorManager decorManager;
    public DialogueManager dialogueManager;
    public FeaturesManager featuresManager;
    public AmuletsManager amuletsManager;
    public IAPManager iapManager;
    public VersionManager versionManager;
    public FriendsManager friendsManager;
    public MailManager mailManager;
    public ConnectionManager connectionManager;
    public SpecialOfferManager specialOfferManager;
    public LocalNotificationManager localNotificationManager;
    public TournamentManager tournamentManager;
    public LoadingPlaceholderManager loadingPlaceholderManager;
    public MondayFundayManager mondayFundayManager;
    public WhoopeeWednesdayManager whoopeeWednesdayManager;
    /// <summary>
    /// Cache of downloaded profile pictures keyed by Facebook id, filled by GetFacebookSprite so
    /// each id is fetched only once while the cache holds it.
    /// </summary>
    public Dictionary<string, Sprite> facebookSprites = new Dictionary<string, Sprite>();

    /// <summary>
    /// Set true at the end of a complete InitCor run; it makes any later Init call return at once.
    /// </summary>
    public static bool alreadyInit = false;
    /// <summary>
    /// False only before the first successful initialization. It guards objects that must exist
    /// once per process, such as LeanLocalization, IAPManager, SoundManager and the AppsFlyer
    /// setup.
    /// </summary>
    public static bool isReInit = false;
    public static bool isQuitting = false;
    public static Match3Mode M3GameMode;
    public static bool reInitializing = false;
    public static float halfScreenWidth = 540;

    public GlobalLogHandler globalLogHandler;
    public DebugPanelController debugPanelController;

    public Transform overlayCanvas;
    Canvas overlayCanvasParent;
    public GameObject topLayerCanvasGO;
    Canvas topLayerCanvas;
    public Transform templatesContainer;
    public Dictionary<string, Sprite> windowAtlas;
    public Dictionary<string, Sprite> iconsAtlas;
    public Camera cameraMain;
    public TMP_FontAsset outlineFont;
    GameObject loadingScreen;
    public GameObject leanLocalization;
    public LoadingController loadingController;
    public RemoteSettingsController remoteSettingsController;

    /// <summary>
    /// Tween id list passed to DOTween.KillAll in LoadScene. Tweens tagged with any id in this list
    /// survive scene changes, and all others are killed.
    /// </summary>
    public static List<object> globalTweens = new List<object>() {"global"};

    public bool desktopMode;
    public System.Action onResolutionChanged;

    /// <summary>
    /// Writable storage root chosen in OnSingletonCreated: the Android app files directory on
    /// Android, Application.persistentDataPath elsewhere.
    /// </summary>
    public static string internalAndroidPath;

    /// <summary>
    /// UI objects made clickable through SetUnblockableObject. Each one gets its own Canvas and
    /// GraphicRaycaster if it lacks them.
    /// </summary>
    public HashSet<GameObject> unblockableObjectsUI; // UI game object that need to get unblocked
    /// <summary>
    /// Subset of unblockableObjectsUI that already had a Canvas, so removal must not destroy that
    /// canvas.
    /// </summary>
    public HashSet<GameObject> unblockableObjectsUIHasCanvas; // UI game object that need to get unblocked and is attached to canvas
    /// <summary>
    /// Subset of unblockableObjectsUI that already had a GraphicRaycaster, so removal must not
    /// destroy that raycaster.
    /// </summary>
    public HashSet<GameObject> unblockableObjectsUIHasRaycaster; // UI game object that need to get unblocked and is attached to raycaster
    /// <summary>
    /// Non-UI objects moved onto the Unblockable layer so the camera physics raycasters still hit
    /// them while blockInput masks every other layer.
    /// </summary>
    public HashSet<GameObject> unblockableObjectsNormal; // Normal game object that need to get unblocked
    /// <summary>
    /// Records the layer an object had before its first move to Unblockable. Later calls for the
    /// same object do not overwrite it, so the original layer is what gets restored.
    /// </summary>
    Dictionary<GameObject, int> unblockableObjectsPrevLayer = new Dictionary<GameObject, int>(); // Layer of each normal unblockable object before it was made unblockable

    protected Core() { } // Protect against instantiate from outside

    /// <summary>
    /// Resolves internalAndroidPath once when the singleton is created, before anything reads it.
    /// </summary>
    private void OnSingletonCreated()
    {
        // Find Android internal path
        if (Application.platform == RuntimePlatform.Android)
        {
            // Walks the Java chain UnityPlayer.currentActivity, then getApplicationContext, then
            // getFilesDir, then getAbsolutePath. Each wrapper sits in a using block so its JNI
            // reference is released when that block ends.
            using (AndroidJavaClass UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic <AndroidJavaObject> ("currentActivity")) {
                    using (AndroidJavaObject context = currentActivity.Call <AndroidJavaObject> ("getApplicationContext")) {
                        using (AndroidJavaObject filesDir = context.Call <AndroidJavaObject> ("getFilesDir")) {
                            internalAndroidPath = filesDir.Call<string>("getAbsolutePath");
                            Debug.Log("ANDROID PATH " + internalAndroidPath);
                        }
                    }
                }
            }
        }
        else
        {
            internalAndroidPath = Application.persistentDataPath;
        }
    }

    /// <summary>
    /// Together with alreadyInit, this stops a second Init call from starting a parallel InitCor
    /// while the first is still waiting on data.
    /// </summary>
    bool isInitializing = false;
    public void Init(PlayerData playerData = null)
    {
        StartCoroutine(InitCor(playerData));
    }

    /// <summary>
    /// Initialization runs as a coroutine because it waits across frames: on the details file when
    /// it is read through WWW, and on each data table's completion callback. The steps run strictly
    /// one after another.
    /// </summary>
    IEnumerator InitCor(PlayerData playerData = null)
    {
        if (alreadyInit || isInitializing)
        {
            yield break;
        }
        isInitializing = true;

        #region Setup Managers

        // The details file sets the target platform and level data, and TournamentManager later
        // reads its level limit from it, so it has to load first.
        string path = Path.Combine(Application.streamingAssetsPath, "Details.txt");
        GameDetails details;
        if (path.Contains("://"))
        {
            WWW www = new WWW(Path.Combine(Application.streamingAssetsPath, "Details.txt"));
            while (!www.isDone)
            {
                yield return null;
            }
            details = JsonConvert.DeserializeObject<GameDetails>(www.text);
        }
        else
        {
            details = JsonConvert.DeserializeObject<GameDetails>(File.ReadAllText(path));
        }

        #region Initialize Game Details
        
        // The platform is set before anything else because the Amazon asset bundle branch, the
        // Firebase branch and FetchAssetBundleData all branch on it.
        Settings.targetPlatform = details.targetPlatform;

        LevelData.Instance.Init(details);

        outlineFont = Resources.Load("AllScene/Poetsen Outline") as TMP_FontAsset;

        #region Setup Lean Localization
    		
        Debug.Log("LeanLocalization");

        // English is the starting language every time Init runs. Localization data loaded later
        // from bundles can replace the source text for each language.
        LeanLocalization.CurrentLanguage = "EN"; // Set Default language to English

        if (!isReInit)
        {
            leanLocalization = (GameObject)Instantiate(Resources.Load<GameObject>("AllScene/LeanLocalization"));
            DontDestroyOnLoad(leanLocalization);
            leanLocalization.name = "LeanLocalization";
        }

        #endregion

        #endregion

        #region Player Data

        Debug.Log("PlayerData");

        // SaveManager is initialized before any data table loads, because the tables' callbacks
        // and ModifyLoadedVariables below act on SaveManager.playerData.
        SaveManager.Init(playerData);

        bool dataDownloaded = false;
        // Amazon builds read the bundle manifest from a local path and fetch data bundles here.
        // Other platforms do this later in OnUserSignedIn, after Firebase sign-in. The coroutine
        // waits only for the manifest callback, not for the bundle downloads FetchAssetBundleData
        // starts.
        if (Settings.targetPlatform == TargetPlatform.Amazon)
        {
            AssetBundleManager.Instance.Init(Utilities.GetBundleLocalPath("Android"), (bool manifestFetched) => {
                if (manifestFetched)
                {
                    dataDownloaded = true;
                    FetchAssetBundleData();
                }
                else dataDownloaded = true;
            });
            while (!dataDownloaded)
            {
                yield return null;
            }
        }

        #endregion

        #region NPC Dialogue

        // The single dataDownloaded flag is reset before each table's Init and polled until that
        // table's callback sets it. As a result, dialogue, dialogue events, client rooms, decor
        // and prestige rewards load in that order, one at a time.
        dataDownloaded = false;
        DialogueData.Instance.Init(() => {
            dataDownloaded = true;
        });
        while (!dataDownloaded)
        {
            yield return null;
        }

        dataDownloaded = false;
        DialogueEventData.Instance.Init(() => {
            dataDownloaded = true;
        });
        while (!dataDownloaded)
        {
            yield return null;
        }

        dataDownloaded = false;
        ClientRoomData.Instance.Init(() => {
            dataDownloaded = true;
        });
        while (!dataDownloaded)
        {
            yield return null;
        }

        #endregion

        #region Decor & Prestige

        dataDownloaded = false;
        DecorData.Instance.Init(() => {
            dataDownloaded = true;
        });
        while (!dataDownloaded)
        {
            yield return null;
        }

        dataDownloaded = false;
        PrestigeRewardData.Instance.Init(() => {
            dataDownloaded = true;
        });
        while (!dataDownloaded)
        {
            yield return null;
        }

        #endregion

        // Runs once every base table is loaded so saved player values can be checked against the
        // full data. LoadBundleData repeats this call whenever a remote table replaces local data.
        SaveManager.ModifyLoadedVariables(SaveManager.playerData);

        #region MainThreadDispatcher

        Debug.Log("Start");

        GameObject go = new GameObject("MainThreadDispatcher");
        go.AddComponent<UnityMainThreadDispatcher>();
        DontDestroyOnLoad(go);

        Debug.Log("MainThread");

        #endregion

        #region Remote Settings

        #region Setup RemoteSettings Controller
        
        // Added with AddComponent, so each InitCor run that reaches this line attaches another
        // RemoteSettingsController to the Core object.
        remoteSettingsController = Core.Instance.gameObject.AddComponent<RemoteSettingsController>();
        
        #endregion

        #endregion

        #region Firebase

        // Firebase is set up on every platform except Amazon. The handlers are attached before
        // Init is called, so both the initialized event and the later sign-in reach this class.
        if (Settings.targetPlatform != TargetPlatform.Amazon)
        {
            FirebaseAuthManager.SignedIn += OnUserSignedIn;
            FirebaseManager.FirebaseInitialized += OnInitialized;
            if (!FirebaseManager.IsInitialized) FirebaseManager.Instance.Init();
            Debug.Log("Firebase");
        }

        #endregion

        Application.targetFrameRate = 60;

        #region Detect Client Platform

        // Desktop mode is true on every platform that is neither Android nor iOS, editor included.
        // UpdateCursor only swaps the cursor when it is true.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            desktopMode = false;
        }
        else
        {
            desktopMode = true;
        }

        #endregion

        SaveManager.playerData.todayTotalSession++;

        // Keeps the saved room index in range. For example, with 3 rooms available, a saved
        // currentRoom of 3 or more is reset to 0.
        if (SaveManager.AvailableRoomCount() <= SaveManager.playerData.publicData.currentRoom)
        {
            SaveManager.playerData.publicData.currentRoom = 0;
        }

        #region Setup Overlay Canvas

        // Re-running setup first destroys the previous persistent canvas root, because
        // DontDestroyOnLoad objects would otherwise pile up.
        if (overlayCanvas != null)
        {
            Destroy(overlayCanvas.root.gameObject);
        }

        // The prefab root is kept across scenes, while overlayCanvas points at its first child,
        // where overlay UI such as the DialogueManager is placed.
        var overlayCanvasTmp = ((GameObject)Instantiate(Resources.Load<GameObject>("AllScene/Overlay Canvas"))).transform;
        this.overlayCanvas = overlayCanvasTmp.GetChild(0);
        DontDestroyOnLoad(overlayCanvasTmp);
        overlayCanvasTmp.name = "Overlay Canvas";
        // Sort order 9998 keeps the overlay just under the top layer canvas, which uses 9999. The
        // loading screen and debug panel go on the top layer so they cover overlay UI.
        overlayCanvasTmp.GetComponent<Canvas>().sortingOrder = 9998;
        overlayCanvasParent = overlayCanvas.parent.GetComponent<Canvas>();

        Debug.Log("OverlayCanvas");

        #endregion

        #region Setup Top Layer Canvas
        
        if (topLayerCanvasGO != null)
        {
            Destroy(topLayerCanvasGO);
        }

        // The same prefab is reused as a second canvas. Its own sorting layer and order put it
        // above everything else.
        topLayerCanvasGO = (GameObject)Instantiate(Resources.Load<GameObject>("AllScene/Overlay Canvas"));
        DontDestroyOnLoad(topLayerCanvasGO);
        topLayerCanvasGO.name = "Top Layer Canvas";
        topLayerCanvas = topLayerCanvasGO.GetComponent<Canvas>();
        topLayerCanvas.sortingLayerName = "Top Layer Canvas";
        topLayerCanvas.sortingOrder = 9999;

        Debug.Log("TopCanvas");

        #endregion

        // Must run after both canvases exist, since it writes the cached camera into both
        // canvases' worldCamera.
        SetGlobalCanvasWorldCamera();

        #region Setup Templates

        if (templatesContainer != null)
        {
            Destroy(templatesContainer.gameObject);
        }

        // Persistent parent for template objects, such as the shimmer effect below, that stay
        // alive across scene loads.
        templatesContainer = new GameObject("Templates Container").transform;
        DontDestroyOnLoad(templatesContainer);

        GameObject shimmerTemplate = (GameObject)Instantiate(Resources.Load<GameObject>("AllScene/Shimmer Effect Template"));
        shimmerTemplate.transform.SetParent(templatesContainer);
        
        #endregion

        #region Setup Unblockable Objects

        // Fresh sets on each InitCor run, so no unblockable entries carry over.
        unblockableObjectsNormal = new HashSet<GameObject>();
        unblockableObjectsUI = new HashSet<GameObject>();
        unblockableObjectsUIHasCanvas = new HashSet<GameObject>();
        unblockableObjectsUIHasRaycaster = new HashSet<GameObject>();

        #endregion

        Debug.Log("Loading");

        // Created inactive under the top layer canvas. AsynchronousLoad turns it on only when a
        // load asks for a loading screen.
        loadingScreen = (GameObject)Instantiate(Resources.Load<GameObject>("AllScene/Loading Screen"), topLayerCanvasGO.transform, false);
        loadingScreen.name = "Loading Screen";
        loadingController = loadingScreen.GetComponent<LoadingController>();
        loadingScreen.SetActive(false);

        #region Debug Panel

        Debug.Log("GlobalLogHandler");

        globalLogHandler = gameObject.AddComponent<GlobalLogHandler>();

        GameObject debugPanel = (GameObject)Instantiate(Resources.Load<GameObject>("AllScene/Debug Panel"), topLayerCanvasGO.transform, false);
        debugPanel.name = "Debug Panel";
        debugPanelController = debugPanel.GetComponent<DebugPanelController>();

        Debug.Log("DebugPanel");

        #endregion

        #region Test Debug

        // Debug builds force these test settings every time Init runs, overriding their values in
        // Settings.
        if (Debug.isDebugBuild)
        {
            Settings.showTutorials = true;
            Settings.testRealIAP = false;
            Settings.testIapAndAds = true;
            Settings.unlockAllFeatures = false;
            Settings.testIapAndAds = true;
        }

        #endregion

        Debug.Log("Managers");
        #region Setup Managers Class and Singletons

        // FeaturesManager, AmuletsManager and DecorManager are plain objects, while the other
        // managers are MonoBehaviours added to the Core object, so they share its lifetime and
        // coroutines.
        featuresManager = new FeaturesManager();

        gameObject.AddComponent<DeviceChange>();

        tooltipManager = gameObject.AddComponent<TooltipManager>();
        windowManager = gameObject.AddComponent<WindowManager>();
        coinsManager = gameObject.AddComponent<CoinsManager>();
        gemsManager = gameObject.AddComponent<GemsManager>();
        cooldownManager = gameObject.AddComponent<CooldownManager>();
        timeManager = gameObject.AddComponent<TimeManager>();
        screenshot = gameObject.AddComponent<Screenshot>();
        connectionManager = gameObject.AddComponent<ConnectionManager>();
        friendsManager = gameObject.AddComponent<FriendsManager>();
        mailManager = gameObject.AddComponent<MailManager>();
        amuletsManager = new AmuletsManager();
        specialOfferManager = gameObject.AddComponent<SpecialOfferManager>();
        localNotificationManager = gameObject.AddComponent<LocalNotificationManager>();
        tournamentManager = gameObject.AddComponent<TournamentManager>();
        mondayFundayManager = gameObject.AddComponent<MondayFundayManager>();
        whoopeeWednesdayManager = gameObject.AddComponent<WhoopeeWednesdayManager>();

        // Must follow the TournamentManager AddComponent, and uses the same details object read at
        // the start.
        tournamentManager.InitLevelLimit(details);

        // IAP and the main-thread dispatcher component on the Core object are created only on the
        // first initialization.
        if (!isReInit)
        {
            iapManager = gameObject.AddComponent<IAPManager>();
        }
        if (!isReInit)
        {
            gameObject.AddComponent<UnityMainThreadDispatcher>();
        }
        Debug.Log("ManagersDone");

        #endregion

        #region Setup Dialogue
        
        // Placed under the overlay canvas child and left inactive until the dialogue manager is
        // shown.
        GameObject dialogueGO = (GameObject)Instantiate(Resources.Load<GameObject>("AllScene/DialogueManager"), overlayCanvas, false);
        dialogueGO.name = "DialogueManager";
        dialogueGO.SetActive(false);
        dialogueManager = dialogueGO.GetComponent<DialogueManager>();

        Debug.Log("Dialogue");
        #endregion

        #region Setup Decor Data

        decorManager = new DecorManager();

        Debug.Log("Decor");
        #endregion

        #region Setup Prestige Reward

        // InitReward runs here for the first time. LoadScene calls it again before every scene
        // change.
        prestigeManager = gameObject.AddComponent<PrestigeManager>();
        prestigeManager.InitReward();

        GameObject loadingPlaceholderGO = (GameObject)Instantiate(Resources.Load<GameObject>("AllScene/LoadingPlaceholderManager"));
        loadingPlaceholderManager = loadingPlaceholderGO.GetComponent<LoadingPlaceholderManager>();
        DontDestroyOnLoad(loadingPlaceholderGO);
        Debug.Log("Loading PlaceHolder Manager");

        #endregion

        #region Setup Atlas Data

        // Dictionary.Add throws on a repeated key. A sprite name found in both the AllScene and
        // IAP sheets would therefore stop initialization here, because both sheets go into
        // windowAtlas.
        windowAtlas = new Dictionary<string, Sprite>();
        Sprite[] sprites = Resources.LoadAll<Sprite>("AllScene/AllScene");
        foreach (Sprite sprite in sprites)
        {
            windowAtlas.Add(sprite.name, sprite);
        }
        // Array.Clear only nulls the array slots. The sprites stay reachable through the
        // dictionary.
        Array.Clear(sprites, 0, sprites.Length);
        sprites = Resources.LoadAll<Sprite>("AllScene/IAP");
        foreach (Sprite sprite in sprites)
        {
            windowAtlas.Add(sprite.name, sprite);
        }
        Array.Clear(sprites, 0, sprites.Length);

        iconsAtlas = new Dictionary<string, Sprite>();
        sprites = Resources.LoadAll<Sprite>("AllScene/icons");
        foreach (Sprite sprite in sprites)
        {
            iconsAtlas.Add(sprite.name, sprite);
        }
        Array.Clear(sprites, 0, sprites.Length);

        Debug.Log("Atlas");
        #endregion

        // Runs only after the atlases are built, which the coins and gems managers' Init may need.
        coinsManager.Init();
        gemsManager.Init();

        #region Setup AppsFlyer

        // Sound manager and AppsFlyer setup happen once per process, guarded by isReInit like the
        // other one-time objects.
        if (!isReInit)
        {
            Instantiate(Resources.Load("AllScene/SoundManager"));

            AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
            AppsFlyer.setAppID("YOUR_APP_ID"); 
            AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
        }

        #endregion

        Debug.Log("DoneAppsFlyer");

        // These flags flip only when every step above has finished. If an earlier step throws,
        // alreadyInit stays false and isInitializing stays true, so later Init calls also return
        // at once.
        isInitializing = false;
        alreadyInit = true;
        isReInit = true;

        // Reads the saved audio preferences once SoundManager exists, which on the first run was
        // created just above.
        SoundManager.MuteMusic(SaveManager.playerData.muteMusic);
        SoundManager.MuteSFX(SaveManager.playerData.muteSound);

        UpdateCursor();

        SaveManager.playerData.isWindowed = false;
        // Saves immediately, so the session counter, the room reset and isWindowed = false are
        // written.
        SaveManager.SaveGame(true, false, true);

        #endregion
    }

    /// <summary>
    /// Removes the handler before adding it again, so if Firebase raises its initialized event more
    /// than once, only one subscription to TokenReceived remains.
    /// </summary>
    void OnInitialized(Firebase.DependencyStatus status)
    {
        FirebaseMessaging.TokenReceived -= OnTokenReceived;
        FirebaseMessaging.TokenReceived += OnTokenReceived;
    }

    /// <summary>
    /// Each new messaging token is passed to AppsFlyer for uninstall tracking, and the device is
    /// subscribed to the "All" notification topic.
    /// </summary>
    void OnTokenReceived(object sender, TokenReceivedEventArgs e)
    {
        AppsFlyer.updateServerUninstallToken(e.Token);
        Core.Instance.localNotificationManager.SubscribeTopic("All");
    }

    /// <summary>
    /// Runs after every Firebase sign-in. It resolves this platform's manifest URI, loads the
    /// manifest, starts data bundle downloads and, on Google Play, queues the weekly event, level
    /// of the day and moves collector setup on the main thread. It also binds dynamic links once
    /// and starts tournaments for advanced players.
    /// </summary>
    void OnUserSignedIn()
    {
        var platformName = AssetBundleManager.GetPlatformName();
        FirebaseManager.Instance.GetAssetBundleDownloadUri(platformName, (manifestUri) =>
        {
            if (!string.IsNullOrEmpty(manifestUri))
            {
                AssetBundleManager.Instance.Init(manifestUri, (manifestFetched) =>
                {
                    if (manifestFetched)
                    {
                        FetchAssetBundleData();
                        if (Settings.targetPlatform == TargetPlatform.GooglePlay && !WeeklyEvent.TESTING_MODE)
                        {
                            // The asset bundle callbacks may arrive off the Unity main thread, so
                            // each feature Init goes through the main-thread dispatcher queue.
                            // Each feature is skipped while its own TESTING_MODE flag is set.
                            UnityMainThreadDispatcher.Instance().Enqueue(() => {
                                WeeklyEvent.Instance.Init();
                            });
                        }
                        if (Settings.targetPlatform == TargetPlatform.GooglePlay && !LevelOfTheDay.TESTING_MODE)
                        {
                            UnityMainThreadDispatcher.Instance().Enqueue(() => {
                                LevelOfTheDay.Instance.Init();
                            });
                        }
                        if (Settings.targetPlatform == TargetPlatform.GooglePlay && !MovesCollector.TESTING_MODE)
                        {
                            UnityMainThreadDispatcher.Instance().Enqueue(() => {
                                MovesCollector.Instance.Init();
                            });
                        }
                        // The instance token is only logged, and only when the task completed
                        // without being canceled or faulted.
                        FirebaseInstanceId.DefaultInstance.GetTokenAsync().ContinueWith(task => {
                            if (!(task.IsCanceled || task.IsFaulted) && task.IsCompleted) {
                                Debug.Log(String.Format("Instance ID Token {0}", task.Result));
                            }
                        });
                    }
                });
            }
        });

        var user = FirebaseManager.Instance.Auth.GetFirebaseUser();
        // When a different account signs in than the one last saved, pending Firebase data from
        // the previous account is cleared before the new id is stored.
        if (SaveManager.playerData.lastFirebaseId != user.UserId)
        {
            FirebaseManager.Instance.ClearPendingData();
        }
        SaveManager.playerData.lastFirebaseId = user.UserId;

        // SignedIn can fire many times per session, so the dynamicLinkEventBinded flag keeps
        // OnDynamicLinkReceived from being subscribed more than once.
        if (!dynamicLinkEventBinded)
        {
            Debug.Log("Bind dynamiclinkreceived");
            DynamicLinks.DynamicLinkReceived += OnDynamicLinkReceived;
            dynamicLinkEventBinded = true;
        }

        // Tournaments start only once the player's currentLevelPlayed is at least 29. For example,
        // a player at level 28 gets no tournament setup on sign-in.
        if (!tournamentManager.IsInitialized && SaveManager.playerData.publicData.currentLevelPlayed >= 29)
        {
            tournamentManager.Init();
        }
    }

    /// <summary>
    /// Swaps in a fresh TournamentManager component, applying the same level threshold as
    /// OnUserSignedIn. Destroy is deferred to the end of the frame, so the old and new components
    /// coexist until then.
    /// </summary>
    public void ReInitTournamentManager()
    {
        Destroy(tournamentManager);
        tournamentManager = gameObject.AddComponent<TournamentManager>();
        if (!tournamentManager.IsInitialized && SaveManager.playerData.publicData.currentLevelPlayed >= 29)
        {
            tournamentManager.Init();
        }
    }

    /// <summary>
    /// Swaps in a fresh MailManager component. Code holding the old reference keeps a component
    /// that is destroyed at the end of the frame.
    /// </summary>
    public void ReInitMailManager()
    {
        Destroy(mailManager);
        mailManager = gameObject.AddComponent<MailManager>();
    }

    public void ReInitFriendManager()
    {
        Destroy(friendsManager);
        friendsManager = gameObject.AddComponent<FriendsManager>();
    }

    /// <summary>
    /// Downloads every bundle in the manifest whose name contains "data" and passes each loaded
    /// bundle to LoadBundleData. Downloads are started together and finish in any order.
    /// </summary>
    void FetchAssetBundleData()
    {
        List<string> bundles = AssetBundleManager.Instance.Manifest.GetAllAssetBundles().ToList();
        for (int i = 0; i < bundles.Count; i++)
        {
            if (bundles[i].Contains("data"))
            {
                // The manifest hash goes with the download, and LoadBundleData also stores it in
                // PlayerPrefs next to the URL.
                Hash128 hash = AssetBundleManager.Instance.Manifest.GetAssetBundleHash(bundles[i]);
                if (Settings.targetPlatform == TargetPlatform.GooglePlay)
                {
                    // Google Play resolves each bundle's download URI through Firebase first, and
                    // a null or empty URI skips that bundle. Other platforms read the bundle from
                    // the local bundle path.
                    FirebaseManager.Instance.GetAssetBundleDownloadUri(bundles[i], (uriString) => {
                        if (!string.IsNullOrEmpty(uriString))
                        {
                            AssetBundleManager.Instance.DownloadBundle(uriString, hash, (progress, bundle) =>
                            {
                                // The progress callback may run several times, but data loads only
                                // on the final call, when progress is 1 and a bundle object
                                // exists.
                                if (progress == 1 && bundle != null)
                                {
                                    LoadBundleData(uriString, hash, bundle);
                                }
                            });
                        }
                    });
                }
                else
                {
                    AssetBundleManager.Instance.DownloadBundle(Utilities.GetBundleLocalPath(bundles[i]), hash, (progress, bundle) =>
                    {
                        if (progress == 1 && bundle != null)
                        {
                            LoadBundleData(Utilities.GetBundleLocalPath(bundle.name), hash, bundle);
                        }
                    });
                }
            }
        }
    }

    /// <summary>
    /// Matches each text asset in a bundle by file name and writes it into the matching table. Most
    /// tables also record their source URL and hash in PlayerPrefs and re-run
    /// ModifyLoadedVariables. If any of those runs reports a change, the corrected player data is
    /// pushed to Firebase. Assets that are not text or are empty are skipped.
    /// </summary>
    void LoadBundleData(string url, Hash128 hash, AssetBundle bundle)
    {
        bool dataModified = false;
        Debug.Log("LoadBundleData");
        string[] assetNames = bundle.GetAllAssetNames();
        for (int i = 0; i < assetNames.Length; i++)
        {
            TextAsset textAsset = bundle.LoadAsset<TextAsset>(assetNames[i]);
            if (textAsset != null && !string.IsNullOrEmpty(textAsset.text))
            {
                string name = Path.GetFileNameWithoutExtension(assetNames[i]);
                if (name == "dialogue_detail_data")
                {
                    Debug.Log("Load Dialogue Detail Data");
                    // Replaces the dialogue room availability map outright with the bundle's
                    // version.
                    DialogueEventData.Instance.AvailableDialogueRoom = JsonConvert.DeserializeObject<Dictionary<string, bool>>(textAsset.text);
                }
                else if (name.Contains("localization_data"))
                {
                    Debug.Log("Localization Data");
                    LeanLocalizationLoaderTweaked[] locLoaders = Core.Instance.leanLocalization.GetComponents<LeanLocalizationLoaderTweaked>();
                    // The language code is the first underscore-separated part of the file name,
                    // upper-cased. For example, "fr_localization_data" gives "FR".
                    string sourceLanguage = name.Split(new char[] { '_' })[0].ToUpper();
                    // Only a loader whose current Source has the same name as this asset is
                    // updated. Otherwise the asset is skipped, so new language files need a
                    // matching loader on the LeanLocalization object.
                    LeanLocalizationLoaderTweaked locLoaderIt = locLoaders.FirstOrDefault<LeanLocalizationLoaderTweaked>(x => x.Source.name == textAsset.name);
                    if (locLoaderIt == null)
                    {
                        continue;
                    }
                    locLoaderIt.Source = textAsset;
                    locLoaderIt.SourceLanguage = sourceLanguage;
                    // These separators tell the loader how to split the text: " = " between key
                    // and value, a literal backslash-n for line breaks and " // " for comments.
                    locLoaderIt.Separator = " = ";
                    locLoaderIt.NewLine = @"\n";
                    locLoaderIt.Comment = " // ";
                    locLoaderIt.LoadFromSource();
                }
                else if (name == "dialogue_data")
                {
                    Debug.Log("Dialogue Data");
                    PlayerPrefs.SetString("dialogue", url);
                    PlayerPrefs.SetString("dialogue_hash", hash.ToString());
                    DialogueData.Instance.ExtensionRows = JsonConvert.DeserializeObject<List<DialogueDataRow>>(textAsset.text);
                    if (SaveManager.ModifyLoadedVariables(SaveManager.playerData))
                    {
                        dataModified = true;
                    }
                }
                else if (name == "dialogue_event_data")
                {
                    Debug.Log("Dialogue Event Data");
                    // Stores under the same "dialogue" keys as dialogue_data, so whichever of the
                    // two loads later owns those PlayerPrefs entries.
                    PlayerPrefs.SetString("dialogue", url);
                    PlayerPrefs.SetString("dialogue_hash", hash.ToString());
                    DialogueEventData.Instance.ExtensionRows = JsonConvert.DeserializeObject<List<DialogueEventDataRow>>(textAsset.text);
                    if (SaveManager.ModifyLoadedVariables(SaveManager.playerData))
                    {
                        dataModified = true;
                    }
                }
                else if (name == "client_data")
                {
                    Debug.Log("Client Data");
                    PlayerPrefs.SetString("client_data", url);
                    PlayerPrefs.SetString("client_data_hash", hash.ToString());
                    List<ClientRoomDataRow> data = JsonConvert.DeserializeObject<List<ClientRoomDataRow>>(textAsset.text);
                    // Merges by index. Where a row already exists at that index, the new row takes
                    // over the existing row's decor download state and replaces it. Extra rows are
                    // appended. For example, 5 new rows over 3 existing ones replace rows 0 to 2
                    // and add rows 3 and 4.
                    for (int i2 = 0; i2 < data.Count; i2++)
                    {
                        Debug.Log("Client Name " + data[i2]._ClientName);
                        if (ClientRoomData.Instance.ExtensionRows.Count > i2)
                        {
                            data[i2].IsDownloadingDecorAsset = ClientRoomData.Instance.ExtensionRows[i2].IsDownloadingDecorAsset;
                            data[i2].DecorDataBundleDownload = ClientRoomData.Instance.ExtensionRows[i2].DecorDataBundleDownload;
                            ClientRoomData.Instance.ExtensionRows[i2] = data[i2];
                        }
                        else
                        {
                            ClientRoomData.Instance.ExtensionRows.Add(data[i2]);
                        }
                    }
                    if (SaveManager.ModifyLoadedVariables(SaveManager.playerData))
                    {
                        dataModified = true;
                    }
                    // Runs after the merge so extension assets are loaded for the updated rows.
                    ClientRoomData.Instance.LoadExtensionAsset();
                }
                else if (name.Contains("decor_data"))
                {
                    Debug.Log("Decor Data");
                    // The table index is the third underscore-separated part of the file name. For
                    // example, "decor_data_3" gives index 3, which names the PlayerPrefs keys and
                    // the slot in DecorData.Instance.Data. A name without a number there makes
                    // int.Parse throw.
                    int dataIdx = int.Parse(name.Split(new char[] { '_' })[2]);
                    PlayerPrefs.SetString("decor_data_" + dataIdx, url);
                    PlayerPrefs.SetString("decor_data_hash_" + dataIdx, hash.ToString());
                    DecorData.Instance.Data[dataIdx] = JsonConvert.DeserializeObject<List<DecorDataRow>>(textAsset.text);
                    if (SaveManager.ModifyLoadedVariables(SaveManager.playerData))
                    {
                        dataModified = true;
                    }
                }
                else if (name == "prestige_reward_data")
                {
                    Debug.Log("Prestige Reward Data");
                    PlayerPrefs.SetString("prestige_reward_data", url);
                    PlayerPrefs.SetString("prestige_reward_data_hash", hash.ToString());
                    PrestigeRewardData.Instance.Rows = JsonConvert.DeserializeObject<List<PrestigeRewardDataRow>>(textAsset.text);
                    if (SaveManager.ModifyLoadedVariables(SaveManager.playerData))
                    {
                        dataModified = true;
                    }
                }
            }
        }
        // shouldSyncData is cleared before the push, and private, public and social data are sent
        // raw as separate paths.
        if (dataModified)
        {
            SaveManager.shouldSyncData = false;
            FirebaseManager firebaseManager = FirebaseManager.Instance;
            Dictionary<string, string> objects = new Dictionary<string, string>();
            objects.Add("private/", JsonConvert.SerializeObject(SaveManager.playerData.privateData));
            objects.Add("public/", JsonConvert.SerializeObject(SaveManager.playerData.publicData));
            objects.Add("social/", JsonConvert.SerializeObject(SaveManager.playerData.socialData));
            firebaseManager.UpdatePlayerDataRaw(objects, null, false, true);
        }
        // Unload(false) frees the bundle but keeps the assets already loaded from it alive, since
        // tables and localization still use them.
        bundle.Unload(false);
        PlayerPrefs.Save();
        SaveManager.SaveGame(true, false, true);
    }

    bool dynamicLinkEventBinded = false;
    string friendsIdToUpdate;
    int safeAreaSimIdx;
    bool tokenSent;
    /// <summary>
    /// Reads the query of an incoming dynamic link. An "invitedby" value adds the sender as a
    /// friend, and a "gift" value fetches and shows a gift.
    /// </summary>
    void OnDynamicLinkReceived(object sender, ReceivedDynamicLinkEventArgs e)
    {
        Debug.Log("DYNAMICLINK RECEIVED");
        Uri deepLink = null;
        if (e.ReceivedDynamicLink != null)
        {
            deepLink = e.ReceivedDynamicLink.Url;
        }

        var user = FirebaseManager.Instance.Auth.GetFirebaseUser();
        
        if (deepLink != null)
        {
            var queryString = deepLink.Query.Replace("?", string.Empty);
            Debug.Log("DYNAMICLINK STRING " + deepLink.ToString());
            string id = null;
            DynamicLinkType type = DynamicLinkType.NONE;
            Debug.Log("DYNAMICLINK QUERY STRING " + queryString);
            // Each "key=value" pair is checked in order. Pairs without exactly one '=' are
            // ignored, and if both keys appear, the later one decides the type and id.
            var queryList = queryString.Split('&').ToList();
            for (int i = 0; i < queryList.Count; i++)
            {
                Debug.Log("DYNAMICLINK QUERY " + queryList[i]);
                var query = queryList[i].Split('=');
                if (query.Length == 2 && query[0] == "invitedby")
                {
                    id = query[1];
                    type = DynamicLinkType.INVITE_FRIEND;
                }
                else if (query.Length == 2 && query[0] == "gift")
                {
                    id = query[1];
                    type = DynamicLinkType.GIFT;
                }
            }

            if (type == DynamicLinkType.INVITE_FRIEND && !string.IsNullOrEmpty(id))
            {
                // A link that invites the current user to befriend themselves is dropped.
                if (id.Trim() == FirebaseManager.Instance.Auth.GetFirebaseUser().UserId.Trim()) return;
                Debug.Log("add friends");
                if (string.IsNullOrEmpty(SaveManager.playerData.publicData.playerName.Trim()))
                {
                    // WaitUntil keeps yielding while the player name is still empty, so the friend
                    // update only goes out after a name has been set.
                    StartCoroutine(WaitUntil(() => string.IsNullOrEmpty(SaveManager.playerData.publicData.playerName.Trim()),()=> {
                        Debug.Log("update friends");
                        FirebaseManager.Instance.UpdateFriends(id, null);
                    }));
                }
                else
                {
                    Debug.Log("update friends");
                    FirebaseManager.Instance.UpdateFriends(id, null);
                }
            }
            else if (type == DynamicLinkType.GIFT && !string.IsNullOrEmpty(id))
            {
                FirebaseManager.Instance.GetGiftItem(id, (webRes) =>
                {
                    if (webRes.success)
                    {
                        // The gift window opens immediately only in the houses scene, with a named
                        // window active and no dialogue showing. Otherwise the call is queued on
                        // DecorSceneController.popUpActionList to run later.
                        if (SceneManager.GetActiveScene().buildIndex == (int)SceneID.HousesScene && windowManager.currentActiveWindow && windowManager.currentActiveWindow.name != string.Empty && !dialogueManager.IsShowing)
                        {
                            windowManager.ShowWindow("Decor/WClaimGift", webRes.data);
                        }
                        else
                        {
                            System.Action delegateAction = () =>
                            {
                                windowManager.ShowWindow("Decor/WClaimGift", webRes.data);
                            };
                            DecorSceneController.popUpActionList.Add(delegateAction);
                        }
                    }
                    else
                    {
                        Debug.Log(webRes.message);
                    }
                });
            }
        }
    }

    /// <summary>
    /// Checks the condition once per frame and runs the action the first frame it returns false. If
    /// the condition is already false, the action runs in the first frame without yielding.
    /// </summary>
    IEnumerator WaitUntil(System.Func<bool> fun, System.Action action)
    {
        while(fun())
        {
            yield return null;
        }
        action();
    }

    public bool isLoadingScene = false;
    System.Action<object> onLoadCompleteAction;
    object onLoadCompleteActionParam;
    /// <summary>
    /// Starts an async scene change. Calls made while another load is running are ignored.
    /// Global-tagged tweens survive, while all other tweens are killed and open windows and
    /// tooltips are closed. The completion callback and its parameter are stored in fields because
    /// AsynchronousLoad calls them after the scene activates.
    /// </summary>
    public void LoadScene(SceneID scene, System.Func<bool> canProceedToNextScene = null, System.Action<float> progressAction = null, System.Action<object> onLoadCompleteAction = null, object onLoadCompleteParam = null, bool withLoadingScreen = false, bool needClickToContinue = true)
    {
        if (isLoadingScene)
        {
            return;
        }

        this.onLoadCompleteAction = onLoadCompleteAction;
        onLoadCompleteActionParam = onLoadCompleteParam;
        DOTween.KillAll(false, globalTweens.ToArray());
        SoundManager.SetVolumeMusic(1);

        isLoadingScene = true;

        windowManager.CloseAllWindow();
        tooltipManager.HideTooltipImmediately();

        Core.Instance.prestigeManager.InitReward();

        StartCoroutine(AsynchronousLoad((int)scene, canProceedToNextScene, progressAction, withLoadingScreen, needClickToContinue));
    }

    bool _blockInput = false;
    /// <summary>
    /// When set true, the camera physics raycasters are masked to the Unblockable layer and the
    /// GraphicRaycaster of every canvas except those named "DialogueManager" and "Black BG" is
    /// disabled. When set false, the masks go back to all layers and those raycasters are
    /// re-enabled. Only canvases that exist at that moment are affected.
    /// </summary>
    public bool blockInput {
        set {
            _blockInput = value;
            if (value) {
                // cameraMain is looked up again when it is null, which includes after its scene
                // was unloaded, so the setter works on the current scene's camera.
                if (cameraMain == null) { // Set blocker to true, find main camera and disable all raycaster
                    cameraMain = Camera.main;
                }
                Physics2DRaycaster raycaster2D = cameraMain.GetComponent<Physics2DRaycaster>();
                int unblockableLayerMask = LayerMask.NameToLayer("Unblockable");
                if (raycaster2D != null) {
                    // A mask with only the Unblockable bit set. For example, if Unblockable is
                    // layer 8, the mask is 1 << 8 = 256.
                    raycaster2D.eventMask = (1 << unblockableLayerMask);
                }
                PhysicsRaycaster raycaster = cameraMain.GetComponent<PhysicsRaycaster>();
                if (raycaster != null) {
                    raycaster.eventMask = (1 << unblockableLayerMask);
                }
                Canvas[] allCanvas = FindObjectsOfType<Canvas>();
                for (int i = 0; i < allCanvas.Length; i++)
                {
                    if (allCanvas[i] != null && allCanvas[i].gameObject.name != "DialogueManager" && allCanvas[i].gameObject.name != "Black BG")
                    {
                        GraphicRaycaster graphicRaycaster = allCanvas[i].GetComponent<GraphicRaycaster>();
                        if (graphicRaycaster != null)
                        {
                            graphicRaycaster.enabled = false;
                        }
                    }
                }
            } else {
                if (cameraMain == null) {
                    cameraMain = Camera.main;
                }
                Physics2DRaycaster raycaster2D = cameraMain.GetComponent<Physics2DRaycaster>();
                if (raycaster2D != null)
                {
                    // A mask of -1 has every bit set, so every layer is hit again.
                    raycaster2D.eventMask = (-1);
                }
                PhysicsRaycaster raycaster = cameraMain.GetComponent<PhysicsRaycaster>();
                if (raycaster != null)
                {
                    raycaster.eventMask = (-1);
                }
                Canvas[] allCanvas = FindObjectsOfType<Canvas>();
                for (int i = 0; i < allCanvas.Length; i++)
                {
                    if (allCanvas[i] != null && allCanvas[i].gameObject.name != "DialogueManager" && allCanvas[i].gameObject.name != "Black BG")
                    {
                        GraphicRaycaster graphicRaycaster = allCanvas[i].GetComponent<GraphicRaycaster>();
                        if (graphicRaycaster != null)
                        {
                            graphicRaycaster.enabled = true;
                        }
                    }
                }
            }
        }
        get {
            return _blockInput;
        }
    }

    /// <summary>
    /// Loads the scene with activation held back, so the loading screen animation and the caller's
    /// canProceedToNextScene check can finish before the switch.
    /// </summary>
    IEnumerator AsynchronousLoad(int scene, System.Func<bool> canProceedToNextScene = null, System.Action<float> progressAction = null, bool withLoadingScreen = false, bool needClickToContinue = false)
    {
        #region Waiting For Input

        if (withLoadingScreen)
        {
            loadingController.gameObject.SetActive(true);
            loadingController.playAnimIn();
        }

        // Waits one frame after starting the loading screen animation, before the scene load
        // begins.
        yield return null;

        AsyncOperation ao = SceneManager.LoadSceneAsync(scene);
        ao.allowSceneActivation = false;

        while (!ao.isDone)
        {
            // Unity stops progress at 0.9 while activation is held back, so it is rescaled to 0 to
            // 1. For example, 0.45 reports 0.5 and 0.9 reports 1.
            float progress = Mathf.Clamp01(ao.progress / 0.9f);
            if (progressAction != null)
            {
                progressAction(progress);
            }

            if (ao.progress == 0.9f)
            {
                if (canProceedToNextScene != null)
                {
                    // While the caller's gate stays false, the coroutine keeps reporting full
                    // progress every frame.
                    while (!canProceedToNextScene())
                    {
                        if (progressAction != null)
                        {
                            progressAction(1);
                        }
                        yield return null;
                    }
                }

                yield return null;

                // Activation also waits for any loading screen animation still playing.
                while (loadingController.IsAnimating)
                {
                    yield return null;
                }

                ao.allowSceneActivation = true;
            }

            yield return null;
        }

        // The lesson scene is not treated as ready until its play field exists.
        if (scene == (int)SceneID.LessonScene)
        {
            while(!SessionAssistant.fieldCreated)
            {
                yield return null;
            }
        }

        if (withLoadingScreen)
        {
            loadingController.playAnimOut();
        }

        yield return null;

        // Running the setter again applies the current blocked or unblocked state to the new
        // scene's camera and canvases. It also refreshes cameraMain before
        // SetGlobalCanvasWorldCamera reads it.
        blockInput = _blockInput;
        if (onLoadCompleteAction != null)
        {
            onLoadCompleteAction(onLoadCompleteActionParam);
        }

        Core.Instance.dialogueManager.DialogueEvent("scene_loaded");

        SetGlobalCanvasWorldCamera();

        // The loading screen is disabled only after its out animation ends, and isLoadingScene
        // clears last, so a new LoadScene call is accepted only after this point.
        if (withLoadingScreen)
        {
            while (loadingController.IsAnimating)
            {
                yield return null;
            }
            loadingController.gameObject.SetActive(false);
        }

        isLoadingScene = false;

        #endregion
    }

    /// <summary>
    /// Set global canvas world camera because it's destroyed when we switch scene
    /// </summary>
    public void SetGlobalCanvasWorldCamera()
    {
        overlayCanvasParent.worldCamera = cameraMain;
        topLayerCanvas.worldCamera = cameraMain;
    }

    /// <summary>
    /// Set unblockable game object and put everything that is not included in the list into non-interactable layer / disable raycaster
    /// </summary>
    /// <param name="go"></param>
    public void SetUnblockableObject(GameObject go)
    {
        // The work is deferred one frame by the coroutine, so changes made this frame (for example
        // by blockInput) happen before the object is set up.
        StartCoroutine(SetUnblockableObjectCor(go));
    }

    IEnumerator SetUnblockableObjectCor(GameObject go)
    {
        yield return null;
        
        RectTransform rectTr = go.GetComponent<RectTransform>();
        if (rectTr == null) { // Normal game object
            int prevLayer = go.layer;
            // Only the first call for an object records its layer. A repeat call would otherwise
            // store Unblockable as the layer to restore.
            if (!unblockableObjectsNormal.Contains(go)) unblockableObjectsPrevLayer[go] = prevLayer;
            SetLayerRecursively(go, LayerMask.NameToLayer("Unblockable"));
            unblockableObjectsNormal.Add(go);
        } else { // UI Game object
            GraphicRaycaster raycaster = go.GetComponent<GraphicRaycaster>();
            Canvas canvas = go.GetComponent<Canvas>();
            // Existing Canvas and GraphicRaycaster components are recorded in their sets. Missing
            // ones are added, and the removal methods destroy only these added ones. A raycaster
            // added here starts enabled even if blockInput turned the others off earlier.
            if (canvas != null) {
                unblockableObjectsUIHasCanvas.Add(go);
            } else {
                canvas = go.AddComponent<Canvas>();
            }
            if (raycaster != null) {
                unblockableObjectsUIHasRaycaster.Add(go);
            } else {
                raycaster = go.AddComponent<GraphicRaycaster>();
            }
            // Enables extra shader channels on the canvas: TexCoord1, Tangent and Normal.
            canvas.additionalShaderChannels = AdditionalCanvasShaderChannels.TexCoord1;
            canvas.additionalShaderChannels |= AdditionalCanvasShaderChannels.Tangent;
            canvas.additionalShaderChannels |= AdditionalCanvasShaderChannels.Normal;
            unblockableObjectsUI.Add(go);
        }
    }

    /// <summary>
    /// Remove the given object from unblockable list, automatically restore layer / disable / remove raycaster
    /// </summary>
    /// <param name="go"></param>
    public void RemoveUnblockableObject(GameObject go)
    {
        // Normal objects get their recorded layer back, or Default if none was recorded. UI
        // objects lose only the raycaster and canvas this class added. A canvas is kept when it is
        // a root canvas.
        if (unblockableObjectsNormal.Contains(go))
        {
            SetLayerRecursively(go, PreviousLayerOf(go));
            unblockableObjectsPrevLayer.Remove(go);
            unblockableObjectsNormal.Remove(go);
        }
        else if (unblockableObjectsUI.Contains(go))
        {
            if (go != null)
            {
                if (!unblockableObjectsUIHasRaycaster.Contains(go))
                {
                    GraphicRaycaster ray = go.GetComponent<GraphicRaycaster>();
                    if (ray != null)
                    {
                        Destroy(ray);
                    }
                }
                if (!unblockableObjectsUIHasCanvas.Contains(go))
                {
                    Canvas can = go.GetComponent<Canvas>();
                    if (can != null && !can.isRootCanvas)
                    {
                        Destroy(can);
                    }
                }
            }
            // The object is dropped from all three UI sets even when it has already been
            // destroyed, so later lookups do not see it.
            unblockableObjectsUI.Remove(go);
            unblockableObjectsUIHasRaycaster.Remove(go);
            unblockableObjectsUIHasCanvas.Remove(go);
        }
    }

    /// <summary>
    /// Returns the recorded layer, or the Default layer when the object has no entry.
    /// </summary>
    private int PreviousLayerOf(GameObject go)
    {
        int layer;
        return unblockableObjectsPrevLayer.TryGetValue(go, out layer) ? layer : LayerMask.NameToLayer("Default");
    }

    /// <summary>
    /// Restore every unblockable object and empty all unblockable lists
    /// </summary>
    public void ClearUnblockableObjects()
    {
        // Destroyed objects are skipped for restoring, but every set is still emptied afterwards.
        // Unlike RemoveUnblockableObject, this path does not check isRootCanvas before destroying
        // an added canvas.
        foreach (GameObject normalObject in unblockableObjectsNormal)
        {
            if (normalObject != null)
            {
                SetLayerRecursively(normalObject, PreviousLayerOf(normalObject));
            }
        }
        unblockableObjectsPrevLayer.Clear();
        foreach (GameObject uiObject in unblockableObjectsUI)
        {
            if (uiObject != null)
            {
                if (!unblockableObjectsUIHasRaycaster.Contains(uiObject))
                {
                    GraphicRaycaster ray = uiObject.GetComponent<GraphicRaycaster>();
                    if (ray != null)
                    {
                        Destroy(ray);
                    }
                }
                if (!unblockableObjectsUIHasCanvas.Contains(uiObject))
                {
                    Canvas can = uiObject.GetComponent<Canvas>();
                    if (can != null)
                    {
                        Destroy(can);
                    }
                }
            }
        }
        unblockableObjectsUIHasCanvas.Clear();
        unblockableObjectsUIHasRaycaster.Clear();
        unblockableObjectsNormal.Clear();
        unblockableObjectsUI.Clear();
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }

    /// <summary>
    /// Switches to full screen and reapplies the cursor, which matters only in desktop mode.
    /// </summary>
    public void UpdateScreenForPC() {
        Utilities.setFullScreen(true);
        UpdateCursor();
    }

    public void UpdateCursor() {
        if (!desktopMode) {
            return;
        }
        
        var mode = CursorMode.Auto;
        // Passing a null texture restores the system cursor. Otherwise the custom cursor texture
        // is loaded with its hotspot at the top-left corner.
        if (SaveManager.playerData.disableCustomCursor) {
            Cursor.SetCursor(null, Vector2.zero, mode);
        } else {
            Cursor.SetCursor(Resources.Load<Texture2D>("AllScene/cursor"), Vector2.zero, mode);
        }
    }

    public void ReportProblem() {
        // Builds a prefilled support email. After the divider line it adds the Firebase user id
        // (only when Firebase is initialized and a user is logged in), the device model and name,
        // the platform and OS, and the app version. The body is URI-escaped before being placed in
        // the mailto link.
        var s = "Hi!\nWhile playing the game, I found the following bug:\n\n\n\nSincerely,\n" + SaveManager.playerData.publicData.playerName;
        s += "\n\n*Please do not write below this line*\n----------------------------------------------\n\n"
            + (FirebaseManager.IsInitialized && FirebaseManager.Instance.Auth.IsLoggedIn ? "id: " + FirebaseManager.Instance.Auth.GetFirebaseUser().UserId + "\n" : string.Empty)
            + SystemInfo.deviceModel + " " + SystemInfo.deviceName + "\n"
            + Application.platform + " version: "
            + SystemInfo.operatingSystem + "\nApp version: " + Application.version
            + "\n\nInformation we collect:\nWe need to collect information from you to track your issues faster and provide better experience. Information we collect will not be used for any other commercial purposes, nor will we transfer it to other companies.\n";
        Application.OpenURL("mailto:support@studio.example?subject=Home%20Designer%20Makeover%20Blast&body=" + Uri.EscapeUriString(s));
        Debug.Log(s);
    }

    /// <summary>
    /// Returns a cached sprite immediately when one exists. Otherwise it requests the large profile
    /// picture through the Facebook Graph API and caches the result. OnComplete gets either a
    /// sprite and null, or null and the error text.
    /// </summary>
    public void GetFacebookSprite(string facebookId, Action<Sprite, string> OnComplete = null)
    {
        if (facebookSprites.ContainsKey(facebookId))
        {
            if (OnComplete != null)
            {
                OnComplete(facebookSprites[facebookId], null);
            }
        }
        else
        {
            Facebook.Unity.FB.API("/" + facebookId + "/picture?type=large", Facebook.Unity.HttpMethod.GET, (Facebook.Unity.IGraphResult res) =>
            {
                if (!string.IsNullOrEmpty(res.Error))
                {
                    Debug.Log("Fetch facebook profile image failed " + res.Error);
                    if (OnComplete != null)
                    {
                        OnComplete(null, res.Error);
                    }
                }
                else
                {
                    Debug.Log("Fetch facebook profile success");
                    Texture2D tex = res.Texture;
                    // The sprite covers the whole texture, with its pivot at the bottom-left
                    // corner.
                    Sprite img = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
                    // The key is checked again because another request for the same id may have
                    // finished while this one was in flight. The newest picture replaces the older
                    // one.
                    if (!facebookSprites.ContainsKey(facebookId))
                    {
                        facebookSprites.Add(facebookId, img);
                    }
                    else
                    {
                        facebookSprites[facebookId] = img;
                    }
                    if (OnComplete != null)
                    {
                        OnComplete(img, null);
                    }
                }
            });
        }
    }

    void OnApplicationQuit()
    {
        // Stores the display's current system resolution and full-screen mode in the player's
        // screen preferences before exiting.
        PlayerPrefs.SetInt("Screenmanager Resolution Width", Display.main.systemWidth);
        PlayerPrefs.SetInt("Screenmanager Resolution Height", Display.main.systemHeight);
        PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", 1);

        // Outside the editor, the process is killed right after these writes.
        if (!Application.isEditor)
        {
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        isQuitting = true;
    }

    public static void ReInit(PlayerData playerData, System.Action afterReinitAction = null)
    {
    }

    /// <summary>
    /// GetComponentsInChildren with includeInactive true returns the parent itself and inactive
    /// descendants too, so every object in the hierarchy gets the layer. The first assignment
    /// matters only when includeChildren is false.
    /// </summary>
    public void SetLayerRecursively(GameObject parent, int layer, bool includeChildren = true)
    {
        parent.layer = layer;
        if (includeChildren)
        {
            Transform[] trans = parent.transform.GetComponentsInChildren<Transform>(true);
            foreach (Transform transform in trans)
            {
                transform.gameObject.layer = layer;
            }
        }
    }
}
