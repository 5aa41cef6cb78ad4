// The match-3 scene's root objects as the scene holds them: the session, board and input assistants,
// the UI pages with their panels (hidden until a page shows them), and the controller that starts the
// chosen level.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityPlayer;
using Object = UnityEngine.Object;

/// <summary>
/// Build is the builder that Program.Scenes registers for build index 0; the other members are its
/// helpers.
/// </summary>
public static class Match3Scene
{
    public static void Build()
    {
        // Tagged MainCamera so that Camera.main returns this camera.
        SceneTable.Root("Main Camera", typeof(Camera)).tag = "MainCamera";
        var session = SceneTable.Root("SessionAssistant", typeof(SessionAssistant)).GetComponent<SessionAssistant>();
        // Tile sprites come before helper sprites and GroupBy keeps the first of each name, so a
        // helper sprite named like a tile is dropped; e.g. two sprites named "gem" leave only the
        // one from Match3/Tiles.
        session.sprites = Resources.LoadAll<Sprite>("Match3/Tiles").Concat(Resources.LoadAll<Sprite>("Match3/Helper")).GroupBy(x => x.name).Select(x => x.First()).ToList();
        SceneTable.Root("Match3BG", typeof(Image));
        SceneTable.Root("Project", typeof(Project));
        SceneTable.Root("ControlAssistant", typeof(ControlAssistant));
        SceneTable.Root("AudioAssistant", typeof(AudioAssistant));
        SceneTable.Root("BoosterAssistant", typeof(BoosterAssistant));
        SceneTable.Root("LocalizationAssistant", typeof(LocalizationAssistant));

        var ui = SceneTable.Root("UI", typeof(UIAssistant)).GetComponent<UIAssistant>();
        // The board page: it has no window component and carries the SOUNDTRACK tag.
        var field = Page(ui, "Field", null, "SOUNDTRACK");
        var level = SceneTable.Child(field, "Level", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        var goal = SceneTable.Child(field, "Goal", typeof(TargetPanel)).GetComponent<TargetPanel>();
        var moves = SceneTable.Child(field, "Moves", typeof(ItemCounter));
        var boosters = SceneTable.Child(field, "Boosters", typeof(BoosterPanel)).GetComponent<BoosterPanel>();
        SceneTable.Child(field, "BoosterUI", typeof(BoosterUI), typeof(Animation));
        // Kept so that the board's helperButton can point at it below.
        var helper = Button(field, "Helper", session.ShowHelperWindow);
        Button(field, "Pause", session.Pause);
        // Each window page is a hidden child of the UI object holding a CPanel and the window
        // component; its buttons pass the window a command string.
        var pause = Page(ui, "Pause", typeof(Windows.HO.WPauseGame)).GetComponent<Windows.HO.WPauseGame>();
        Button(pause.gameObject, "Resume", () => pause.OnButtonClick("resume"));
        Button(pause.gameObject, "Map", () => pause.OnButtonClick("map"));
        var helpers = Page(ui, "HelperPanel", typeof(LoopVerticalScrollRect)).GetComponent<LoopVerticalScrollRect>();
        helpers.prefabSource.prefabName = "Match3/GameHelperItem";
        helpers.content = (RectTransform)SceneTable.Child(helpers.gameObject, "List").transform;
        Button(helpers.gameObject, "Close", session.Continue);
        var lose = Page(ui, "Lose", typeof(WLevelFailed)).GetComponent<WLevelFailed>();
        // With worldPositionStays false the template keeps its local layout under boostersParent,
        // and it stays inactive so it serves only as a template.
        lose.boosterTemplate.transform.SetParent(lose.boostersParent, false);
        lose.boosterTemplate.SetActive(false);
        Button(lose.gameObject, "Play On", () => lose.OnButtonClicked("play"));
        Button(lose.gameObject, "Give Up", () => lose.OnButtonClicked("giveup"));
        lose.weeklyEventWarning.SetActive(false);
        SceneTable.Child(lose.boosterTemplate, "Icon", typeof(Image));
        var progressLose = Page(ui, "ProgressLoseInfo", typeof(WProgressLoseInfo)).GetComponent<WProgressLoseInfo>();
        Button(progressLose.gameObject, "Continue", () => progressLose.OnButtonClick("continue"));
        // The page shows over the pause menu, whose MapCor waits for it to close before the give-up window.
        ui.pages.Last().panels.Add(pause.GetComponent<CPanel>());
        // The Monday quest's six reward marks before and after a loss, hidden until the page shows the step's.
        foreach (var marks in new[] { "mondayFundayBeforeReward", "mondayFundayAfterReward" })
            typeof(WProgressLoseInfo).GetField(marks, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(progressLose, Enumerable.Range(0, 6)
                .Select(i => SceneTable.Child(progressLose.gameObject, marks + " (" + i + ")")).Select(g => { g.SetActive(false); return g; }).ToList());
        // This page is added only after the pause panel was attached, so pages.Last() above was
        // still ProgressLoseInfo; a page registered before that line would receive the pause panel
        // instead.
        Page(ui, "LevelList", null);
        var store = Page(ui, "Store", typeof(Windows.Decor.WBuyBoosters)).GetComponent<Windows.Decor.WBuyBoosters>();
        store.buyBtn.gameObject.AddComponent<Image>();
        // Use destroys the blank windows the session started with and hands back the scene's
        // pages.
        session.windowFailed = Use(session.windowFailed, lose);
        session.ProgressLoseWindow = Use(session.ProgressLoseWindow, progressLose);

        SceneTable.Root("FieldArea", typeof(FieldArea));
        var board = SceneTable.Root("FieldAssistant", typeof(FieldAssistant)).GetComponent<FieldAssistant>();
        // The board likewise drops its blank UI references in favour of the Field page's children
        // built above.
        board.levelText = Use(board.levelText, level);
        board.uiTargetPanel = Use(board.uiTargetPanel, goal);
        board.movesCounter = Use(board.movesCounter, moves);
        board.helperButton = Use(board.helperButton, helper);
        board.wBuyBoosters = Use(board.wBuyBoosters, store);
        board.boosterPanel = Use(board.boosterPanel, boosters);
        // The gems panel gets its type, a PanelController and a Canvas, loses its globalPanelBase
        // object and gains a Text child, and is then hidden by the loop below.
        board.gemsPanelController.type = GlobalPanelType.Gem;
        board.gemsPanelController.gameObject.AddComponent<PanelController>();
        board.gemsPanelController.gameObject.AddComponent<Canvas>();
        Object.DestroyImmediate(board.gemsPanelController.globalPanelBase.gameObject);
        SceneTable.Child(board.gemsPanelController.gameObject, "Text", typeof(TextMeshProUGUI));
        // Each listed component has its whole GameObject deactivated, not just the component.
        foreach (var shown in new Component[] { board.completeInfoText, board.earnedText, board.resultStarText, board.quitBlackBG,
            board.customResult, board.coinContainer, board.goalContainer, board.levelCompleteAnimator, board.starAnimation,
            board.gemsPanelController, board.iapChest, board.tournamentTargetImage })
            shown.gameObject.SetActive(false);
        foreach (var shown in new[] { board.skipInfo, board.iapChestContainer, board.tournamentTargetContainer })
            shown.SetActive(false);
        // Moved into its container, each amount text shows and hides along with that container.
        board.iapChestAmountText.transform.SetParent(board.iapChestContainer.transform, false);
        board.tournamentTargetAmountText.transform.SetParent(board.tournamentTargetContainer.transform, false);

        SceneTable.Root("Match3SceneController", typeof(Match3SceneController));
    }

    static GameObject Page(UIAssistant ui, string name, Type window, params string[] tags)
    {
        // A null window gives a child with only a CPanel; otherwise the window component is added
        // next to it.
        var panel = SceneTable.Child(ui.gameObject, name, window == null ? new[] { typeof(CPanel) } : new[] { typeof(CPanel), window });
        panel.SetActive(false);
        // The panels initializer adds to the list the Page already holds; with no tags, tags is an
        // empty list.
        ui.pages.Add(new UIAssistant.Page { name = name, panels = { panel.GetComponent<CPanel>() }, tags = tags.ToList() });
        return panel;
    }

    static GameObject Button(GameObject parent, string name, Action onClick)
    {
        var button = SceneTable.Child(parent, name, typeof(Button));
        // Wrapping the action in a lambda lets any Action, including a closure over a window,
        // handle the click.
        button.GetComponent<Button>().onClick.AddListener(() => onClick());
        return button;
    }

    // The scene's own object takes the place of the blank one wired for the field.
    static T Use<T>(T blank, T scene) where T : Object
    {
        // For a component the whole GameObject is destroyed, so the blank's other components go
        // with it.
        Object.DestroyImmediate(blank is Component c ? c.gameObject : blank as GameObject);
        return scene;
    }
}
