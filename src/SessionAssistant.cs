/*
 * Runs one match-3 play session: it loads prefab lists and a sprite lookup, starts a session,
 * switches between the field and overlay pages (pause, helper, lose, progress info), and on quit
 * clears session state and loads the decor scene. Overlays first move the field's sorting group
 * and the rule's need-to-fill chips to the "UI Canvas" layer at order -1. ShowField moves them
 * back to "Top Layer Canvas" and then sets the rule's mode to Matching. Each page coroutine waits
 * while CPanel.uiAnimation is positive. The shared paused flag decides whether Escape pauses or
 * continues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Yurowm.GameCore;
using UnityEngine.Events;
using System.Linq;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class SessionAssistant : MonoBehaviourAssistant<SessionAssistant> {
    public static bool fieldCreated = false;

    public List<IChip> chipPrefabs = new List<IChip>();
    public List<IBlock> blockPrefabs = new List<IBlock>();
    public List<ISlotModifier> modifierPrefabs = new List<ISlotModifier>();
    public List<LevelRule> rules = new List<LevelRule>();
    public List<Sprite> sprites = new List<Sprite>();
    [HideInInspector] 
    public Dictionary<string, Sprite> allSprite;
    public WLevelFailed windowFailed;
    public WProgressLoseInfo ProgressLoseWindow;
    public bool paused = false;
    private bool isQuitting = false;
    public static int winSessionCounter = 0;

    /// <summary>
    /// Resets the static lamp and cup counters to zero, replaces the inspector prefab lists with
    /// those from Content, and rebuilds the sprite lookup.
    /// </summary>
    public void Initialize() {
        LavaLamp.totalLamp = 0;
        Cup.totalCups = 0;
        chipPrefabs = Content.GetPrefabList<IChip>();
        blockPrefabs = Content.GetPrefabList<IBlock>();
        modifierPrefabs = Content.GetPrefabList<ISlotModifier>();
        rules = Content.GetPrefabList<LevelRule>();
        allSprite = new Dictionary<string, Sprite>();
        foreach (Sprite spr in sprites)
        {
            // Dictionary.Add throws on a repeated key, so two sprites with the same name stop the
            // loop and the later sprites are not added.
            allSprite.Add(spr.name, spr);
        }
    }

    /// <summary>
    /// Calls ILiveContent.KillEverything when this component is destroyed, for example when its
    /// scene unloads.
    /// </summary>
    void OnDestroy() {
        ILiveContent.KillEverything();
    }

    /// <summary>
    /// Loads the Startup scene when no Core object exists, and returns before subscribing to page
    /// events or calling Initialize.
    /// </summary>
    void Awake() {
        if (FindObjectOfType(typeof(Core)) == null) {
            SceneManager.LoadScene((int)SceneID.Startup);
            return;
        }

        if (DecorSceneController.currentDecorSprite != null)
        {
            // Requires an object named "Match3BG" with an Image component whenever a decor sprite
            // is set.
            Image match3bg = GameObject.Find("Match3BG").GetComponent<Image>();
            match3bg.sprite = DecorSceneController.currentDecorSprite;
        }

        // Subscribes OnShowPage so that pages tagged SOUNDTRACK start the current rule's music.
        UIAssistant.onShowPage += OnShowPage;
        Initialize();
    }

    void OnShowPage(UIAssistant.Page page) {

        // Plays music only while a session exists, so pages shown before StartSession stay silent.
        if (page.HasTag("SOUNDTRACK") && SessionInfo.current != null) MonoBehaviourAssistant<AudioAssistant>.main.PlayMusic(SessionInfo.current.rule.soundTrack);
    }

    /// <summary>
    /// Registers three debug actions. They read SessionInfo.current without a null check, so they
    /// need a running session.
    /// </summary>
    void Start() {
        DebugPanel.AddDelegate("Complete the level", () => {
            // Completing the level is allowed only while playing and in Wait mode. The third-star
            // state is set before Complete is called.
            if (SessionInfo.current.isPlaying && SessionInfo.current.rule.GetMode() == PlayingMode.Wait) {
                SessionInfo.current.ReachTheThiedStar();
                SessionInfo.current.rule.Complete();
            }
        });

        DebugPanel.AddDelegate("Fail the level", () => {
            if (SessionInfo.current.isPlaying && SessionInfo.current.rule.GetMode() == PlayingMode.Wait) SessionInfo.current.rule.Fail();
        });

        DebugPanel.AddDelegate("Add a bomb", () => {
            // Adds a random chip prefab that implements IBomb, with an unknown color.
            if (SessionInfo.current.isPlaying) MonoBehaviourAssistant<FieldAssistant>.main.Add(Utils.GetRandom(chipPrefabs.Where(x => x is IBomb)), null, ItemColor.Unknown, false, true);
        });
    }

    void Update() {
        // Escape is ignored while input is blocked, a scene is loading, a window is open, a UI
        // animation runs, or the rule is not in Wait mode. Otherwise it toggles between Pause and
        // Continue.
        if (!Core.Instance.blockInput && !Core.Instance.isLoadingScene && Input.GetKeyDown(KeyCode.Escape)) {
            if (Core.Instance.windowManager.currentActiveWindow != null) return;
            if (CPanel.uiAnimation > 0) return;
            if (SessionInfo.current.rule.GetMode() != PlayingMode.Wait) return;
            if (paused)
                Continue();
            else
                Pause();
        }
    }

    /// <summary>
    /// Uses the same guards as Pause: a running session, Wait mode, and no head-start booster being
    /// added. It drops the field under the UI, opens the helper page and logs the click.
    /// </summary>
    public void ShowHelperWindow()
    {
        if (SessionInfo.current != null && SessionInfo.current.isPlaying)
        {
            if (SessionInfo.current.rule.GetMode() != PlayingMode.Wait) return;
            if (MonoBehaviourAssistant<FieldAssistant>.main.isAddingHeadStartBooster) return;
            MonoBehaviourAssistant<FieldAssistant>.main.sortingGroup.sortingLayerID = SortingLayer.NameToID("UI Canvas");
            MonoBehaviourAssistant<FieldAssistant>.main.sortingGroup.sortingOrder = -1;
            foreach (INeedToFilled chip in SessionInfo.current.rule.NeedToFilledChips)
            {
                chip.SetCanvasSorting(SortingLayer.NameToID("UI Canvas"), -1);
            }
            StartCoroutine(ShowHelper());
            WrapperClass.LogEvent("Click Game Help");
        }
    }    
    
    /// <summary>
    /// Opens the feedback window without changing sorting or the paused flag.
    /// </summary>
    public void ShowFeedbackWindow()
    {
        if (SessionInfo.current != null && SessionInfo.current.isPlaying)
        {
            if (SessionInfo.current.rule.GetMode() != PlayingMode.Wait) return;
            if (MonoBehaviourAssistant<FieldAssistant>.main.isAddingHeadStartBooster) return;
            Core.Instance.windowManager.ShowWindow("Game/WLevelFeedback");
            WrapperClass.LogEvent("Click Game Feedback");
        }
    }

    /// <summary>
    /// Drops the field and its need-to-fill chips under the UI canvas before the pause page is
    /// shown. Calls outside Wait mode or during head-start boosters do nothing.
    /// </summary>
    public void Pause() {
        if (SessionInfo.current != null && SessionInfo.current.isPlaying) {
            if (SessionInfo.current.rule.GetMode() != PlayingMode.Wait) return;
            if (MonoBehaviourAssistant<FieldAssistant>.main.isAddingHeadStartBooster) return;
            MonoBehaviourAssistant<FieldAssistant>.main.sortingGroup.sortingLayerID = SortingLayer.NameToID("UI Canvas");
            MonoBehaviourAssistant<FieldAssistant>.main.sortingGroup.sortingOrder = -1;
            foreach (INeedToFilled chip in SessionInfo.current.rule.NeedToFilledChips)
            {
                chip.SetCanvasSorting(SortingLayer.NameToID("UI Canvas"), -1);
            }
            StartCoroutine(ShowPause());
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }

    /// <summary>
    /// Has no guard of its own. It relies on callers such as Update to check the mode and animation
    /// state.
    /// </summary>
    public void Continue() {
        StartCoroutine(ShowField());
    }

    /// <summary>
    /// Sets paused before showing the page, then yields every frame until the page animation ends.
    /// </summary>
    IEnumerator ShowPause() {
        paused = true;
        SoundManager.PlaySFX("window_appears");
        MonoBehaviourAssistant<UIAssistant>.main.ShowPage("Pause");
        while (CPanel.uiAnimation > 0) yield return null;
    } 
    
    IEnumerator ShowHelper() {
        paused = true;
        SoundManager.PlaySFX("window_appears");
        // Needs a page named "HelperPanel" whose first panel contains a LoopVerticalScrollRect.
        // Without one, Find returns null and the next line throws.
        UIAssistant.Page page = MonoBehaviourAssistant<UIAssistant>.main.pages.Find((UIAssistant.Page x) => x.name == "HelperPanel");
        LoopVerticalScrollRect loopVScrollRect = page.panels[0].GetComponentInChildren<LoopVerticalScrollRect>();
        MonoBehaviourAssistant<UIAssistant>.main.ShowPage("HelperPanel");
        // Sizes the list to the field's slot content entries and rebuilds it from index 0. For
        // example, 5 entries give 5 cells starting at the first.
        loopVScrollRect.totalCount = MonoBehaviourAssistant<FieldAssistant>.main.slotContentList.Count;
        loopVScrollRect.RefillCells(0);
        while (CPanel.uiAnimation > 0) yield return null;
    }

    /// <summary>
    /// Clears paused only after the field page animation ends, then lifts the field to order 1 and
    /// the chips to order 2 so the chips draw above it.
    /// </summary>
    IEnumerator ShowField() {
        MonoBehaviourAssistant<UIAssistant>.main.ShowPage("Field");
        while (CPanel.uiAnimation > 0) yield return null;
        paused = false;
        MonoBehaviourAssistant<FieldAssistant>.main.sortingGroup.sortingLayerID = SortingLayer.NameToID("Top Layer Canvas");
        MonoBehaviourAssistant<FieldAssistant>.main.sortingGroup.sortingOrder = 1;
        foreach (INeedToFilled chip in SessionInfo.current.rule.NeedToFilledChips)
        {
            chip.SetCanvasSorting(SortingLayer.NameToID("Top Layer Canvas"), 2);
        }
        // When head-start boosters were chosen, waits for them to be added before switching to
        // Matching, so matching cannot start mid-placement.
        if (LevelData.Instance.usedBoosterID.Count > 0) yield return StartCoroutine(MonoBehaviourAssistant<FieldAssistant>.main.AddHeadStartBooster());
        SessionInfo.current.rule.SetMode(PlayingMode.Matching, true);
    }

    /// <summary>
    /// Has no mode guard, unlike Pause. It lowers the field and chips and shows the Lose page.
    /// </summary>
    public void Lose() {
        MonoBehaviourAssistant<FieldAssistant>.main.sortingGroup.sortingLayerID = SortingLayer.NameToID("UI Canvas");
        MonoBehaviourAssistant<FieldAssistant>.main.sortingGroup.sortingOrder = -1;
        foreach (INeedToFilled chip in SessionInfo.current.rule.NeedToFilledChips)
        {
            chip.SetCanvasSorting(SortingLayer.NameToID("UI Canvas"), -1);
        }
        StartCoroutine(ShowLoseWindow());
    }    
    
    /// <summary>
    /// Lowers the field like Lose does, but shows the ProgressLoseInfo page instead.
    /// </summary>
    public void ShowTournamentOnLoseInfo() {
        MonoBehaviourAssistant<FieldAssistant>.main.sortingGroup.sortingLayerID = SortingLayer.NameToID("UI Canvas");
        MonoBehaviourAssistant<FieldAssistant>.main.sortingGroup.sortingOrder = -1;
        foreach (INeedToFilled chip in SessionInfo.current.rule.NeedToFilledChips)
        {
            chip.SetCanvasSorting(SortingLayer.NameToID("UI Canvas"), -1);
        }
        StartCoroutine(ShowTournamentOnLoseInfoCor());
    }

    IEnumerator ShowTournamentOnLoseInfoCor() {
        paused = true;
        SoundManager.PlaySFX("window_appears");
        MonoBehaviourAssistant<UIAssistant>.main.ShowPage("ProgressLoseInfo");
        while (CPanel.uiAnimation > 0) yield return null;
    }

    IEnumerator ShowLoseWindow() {
        paused = true;
        SoundManager.PlaySFX("window_appears");
        MonoBehaviourAssistant<UIAssistant>.main.ShowPage("Lose");
        while (CPanel.uiAnimation > 0) yield return null;
    }

    /// <summary>
    /// Ignored while a UI animation runs.
    /// </summary>
    public void PlayNextLevel()
    {
        if (CPanel.uiAnimation > 0) return;
        StartCoroutine(PlayLevelRoutine(LevelDesign.selected.number + 1));
    }

    /// <summary>
    /// Shows the level list, then picks the design by level type. A Normal level takes the
    /// challenging level once normal leveling is passed, else the current level played. The two
    /// event types take their active event's design. Any other type leaves the selection unchanged.
    /// </summary>
    IEnumerator PlayLevelRoutine(int level) {
        MonoBehaviourAssistant<UIAssistant>.main.ShowPage("LevelList");
        while (CPanel.uiAnimation > 0) yield return null;

        if(LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal) {
            if (LevelData.Instance.HasPassedNormalLeveling)
            {
                LevelDesign.selected = LevelData.Instance.LoadLevel(SaveManager.playerData.privateData.currentChallengingLevel, true);
            }
            else
            {
                LevelDesign.selected = LevelData.Instance.LoadLevel(SaveManager.playerData.publicData.currentLevelPlayed);
            }
        }
        else if(LevelData.Instance.CurrentLevelType == GameDetails.LevelType.WeeklyEvent) {
            LevelDesign.selected = WeeklyEvent.Instance.currentActiveEvent.GetCurrentLevelDesign();
        }
        else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay)
        {
            LevelDesign.selected = LevelOfTheDay.Instance.currentActiveEvent.GetCurrentDesign();
        }
        yield return null;
        // Opens the field only when a design was found, one frame after selection.
        if (LevelDesign.selected != null)
        {
            MonoBehaviourAssistant<UIAssistant>.main.ShowPage("Field");
        }
    }

    /// <summary>
    /// Charges the replay by type: a Normal level costs one life and a weekly event one bypass,
    /// while Level of the Day calls PlayLevel. It then reloads the match-3 scene.
    /// </summary>
    public void RestartLevel()
    {
        if (CPanel.uiAnimation > 0) return;

        if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal)
        {
            LifeManager.Instance.ReducesLives(1);
        }
        else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.WeeklyEvent)
        {
            EventBypass.Instance.ReduceBypass(1);
        }
        else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay)
        {
            LevelOfTheDay.Instance.PlayLevel();
        }
        Core.Instance.LoadScene(SceneID.Match3Scene);
    }

    /// <summary>
    /// Starts a new game session in GameStatus before wrapping the design in a SessionInfo.
    /// </summary>
    public void StartSession(LevelDesign design) {
        GameStatus.Instance.NewGameSession();
        StartSession(new SessionInfo(design));
    }

    /// <summary>
    /// StopAllCoroutines cancels pending page transitions on this component, such as a ShowField
    /// that would later set Matching mode. A null argument builds the session from
    /// LevelDesign.selected.
    /// </summary>
    public void StartSession(SessionInfo s = null) {
        StopAllCoroutines();

        if (s == null)
            SessionInfo.current = new SessionInfo(LevelDesign.selected);
        else
            SessionInfo.current = s;

        SessionInfo.current.rule.Run();
    }

    /// <summary>
    /// Sets the skip flag once; later calls leave it unchanged.
    /// </summary>
    public void SkipCompleteBonusAnim() {
        if (SessionInfo.current.bonusSkipped) return;
        SessionInfo.current.bonusSkipped = true;
    }

    /// <summary>
    /// The isQuitting flag makes repeated calls on this instance return at once. Order matters:
    /// coroutines stop before the field is removed, and the session is marked not playing and the
    /// lockers are cleared before the scene changes.
    /// </summary>
    public void Quit() {
        if (isQuitting) return;
        isQuitting = true;
        StopAllCoroutines();
        MonoBehaviourAssistant<FieldAssistant>.main.RemoveField();
        Project.ClearDelegates();
        SessionInfo.RemoveSavedSession();

        SessionInfo.current.isPlaying = false;
        ISlotContent.gravityLockers.Clear();
        ISlotContent.targetCollectionLockers.Clear();
        if (EventPanel.Instance.gameObject != null) DestroyImmediate(EventPanel.Instance.gameObject);

        // Logs a failure only when the target is incomplete and was not completed by cheat. The
        // event name and level number depend on the level type and on whether normal leveling is
        // passed.
        if (!SessionInfo.current.IsCompleteTarget() && !SessionInfo.current.rule.completeWithCheat)
        {
            if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.Normal)
            {
                if(LevelData.Instance.HasPassedNormalLeveling)
                WrapperClass.LogEvent("Challenge Level Failed", new Dictionary<string, object>() { { "af_level", SaveManager.playerData.privateData.currentChallengingLevel } });
                else WrapperClass.LogEvent("Level Failed", new Dictionary<string, object>() { { "af_level", SaveManager.playerData.publicData.currentLevelPlayed } });
            }
            else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.WeeklyEvent)
            {
                WrapperClass.LogEvent("Level Failed", new Dictionary<string, object>() { { "af_level", SaveManager.playerData.privateData.weeklyEventProgress.currentLevel } });
            }
            else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay)
            {
                WrapperClass.LogEvent("LevelOfTheDay Level Failed", new Dictionary<string, object>() { { "af_level", LevelDesign.selected.number } });
            }
        }
        
        // After the decor scene loads, shows an interstitial ad. For a weekly event, or a Level of
        // the Day that is not complete, it hides the decor UI and opens that mode's window.
        Core.Instance.LoadScene(SceneID.DecorScene, onLoadCompleteAction: (obj) =>
        {
            WrapperClass.ShowAd(AdsID.Interstitial, AdsTarget.None);
            DecorSceneController dsc = GameObject.FindGameObjectWithTag("GameController").GetComponent<DecorSceneController>();
            if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.WeeklyEvent)
            {
                dsc.TweenOutAllUI();
                Core.Instance.windowManager.ShowWindow("AllScene/WWeeklyEvent");
            }
            else if (LevelData.Instance.CurrentLevelType == GameDetails.LevelType.LevelOfTheDay && !LevelOfTheDay.Instance.IsComplete())
            {
                dsc.TweenOutAllUI();
                Core.Instance.windowManager.ShowWindow("Decor/WLevelOfTheDay");
            }
        });
    }

    /// <summary>
    /// Completes the level only when Settings.cheatActivate is set.
    /// </summary>
    public void CheatComplete() {
        if (!Settings.cheatActivate) return;
        SessionInfo.current.rule.Complete();
    }
}
