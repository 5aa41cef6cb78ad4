// The start: does the engine's part (the scene table) and hands standard input to the player.
using System;
using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityPlayer;

public static class Program
{
    // The scene table: for each build index (the game's SceneID values), the root objects the scene holds,
    // built as SceneTable.Root("Name", typeof(Component), ...) and SceneTable.Child(parent, "Name", ...).
    static readonly (int index, Action build)[] Scenes =
    {
        (0, Match3Scene.Build),
        (1, () => SceneTable.Root("Startup", typeof(StartupController))),
        (2, () => { MainCamera(); SceneTable.Root("TitleSceneController", typeof(TitleSceneController)).tag = "GameController"; }),
        (3, DecorScene),
        (4, () => { }),
        (5, () => { }),
        (6, () => { }),
    };

    static GameObject MainCamera()
    {
        var camera = SceneTable.Root("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        return camera;
    }

    // The decor scene: its controller with the room (DecorController) and the decor shop wired to each other,
    // its UI under the "Canvas" (uiCanvas) with the weekly event's button, the bought-decor effect, and the
    // names the tutorial points at. Templates and the observe/screenshot layers start hidden; the bubble
    // template's Button calls its OnClick, as the scene wires it; the strip's variant is a prefab.
    static void DecorScene()
    {
        MainCamera();
        SceneTable.Root("Decor Bought Effect", typeof(DecorBoughtEffect));
        var root = SceneTable.Child(null, "DecorSceneController", new[] { "mondayFunday", "whoopeeWednesdayController",
            "observeLayer", "screenshotPanel", "sketchRollAnimator", "screenshotFlashEffect", "decorShopManager/decorShopItemTemplate" }, typeof(DecorSceneController));
        root.tag = "GameController";
        var scene = root.GetComponent<DecorSceneController>();
        var shop = scene.decorShopManager;
        UnityEngine.Object.DestroyImmediate(shop.decorsController.gameObject);
        UnityEngine.Object.DestroyImmediate(scene.decorController.decorShopManager.gameObject);
        shop.decorSceneController = scene;
        shop.decorsController = scene.decorController;
        scene.decorController.decorShopManager = shop;
        var canvas = scene.uiCanvas;
        canvas.name = "Canvas";
        canvas.AddComponent<Canvas>();
        SceneTable.Child(canvas, "Weekly Event Button", typeof(WeeklyEventButton));
        foreach (var child in root.transform.Cast<Transform>().ToList())
            if (child.gameObject != canvas && child != scene.decorController.transform && child != scene.background.transform && child != scene.currentCamera.transform)
                child.SetParent(canvas.transform, false);
        shop.decorSelectContainer.SetParent(shop.decorShopPanel, false);
        shop.confirmButton.transform.SetParent(shop.decorShopPanel, false);
        shop.decorShopPanel.gameObject.AddComponent<CanvasGroup>();
        shop.decorShopPanel.gameObject.SetActive(false);
        shop.decorShopPanel.name = "Decor Shop Panel";
        shop.decorShopItemTemplate.gameObject.AddComponent<Animation>();
        UnityEventTools.AddPersistentListener(shop.decorShopItemTemplate.gameObject.AddComponent<UnityEngine.UI.Button>().onClick, shop.decorShopItemTemplate.OnClick);
        UnityEngine.Object.DestroyImmediate(shop.decorSelectItemTemplate.gameObject);
        shop.decorSelectItemTemplate = Resources.Load<DecorSelectionItemController>("DecorScene/Decor Select Item");
        shop.confirmButton.gameObject.AddComponent<UnityEngine.UI.Image>();
        scene.gemsPanel.type = GlobalPanelType.Gem;
        shop.coinPanel.gameObject.AddComponent<CoinsPanelController>();
        foreach (var panel in new[] { scene.coinsPanel.gameObject, scene.gemsPanel.gameObject, scene.prestigePanel.gameObject, shop.coinPanel.gameObject })
        {
            if (panel.transform.Find("globalPanelBase") is Transform local) UnityEngine.Object.DestroyImmediate(local.gameObject);
            SceneTable.Child(panel, "Text", typeof(TMPro.TextMeshProUGUI));
        }
        scene.spinWheelGO.AddComponent<UnityEngine.UI.Image>();
        scene.playButton.gameObject.AddComponent<UnityEngine.UI.Image>();
        scene.loadingSprites = new System.Collections.Generic.List<Sprite> { Resources.Load<Sprite>("DecorScene/loading_0") };
        scene.selectRoomButton.name = "Client Button";
        scene.sketchButton.name = "Sketch Button";
        scene.playButton.name = "Play Button";
        scene.starBoxGO.name = "Star Box Button";
        SceneTable.Child(scene.mailButton.gameObject, "mailNotif", typeof(MailNotifController));
        scene.observeText.transform.SetParent(scene.observeLayer.transform, false);
        scene.observeText.gameObject.AddComponent<Lean.Localization.LeanLocalizedTextMeshPro>().PhraseName = "observe_exit";
    }

    static string SceneName(int index) =>
        Type.GetType("SceneID, Game") is Type id && Enum.IsDefined(id, index) ? Enum.GetName(id, index) : "Scene" + index;

    public static void RegisterScenes()
    {
        foreach (var (index, build) in Scenes) SceneTable.Register(index, SceneName(index), build);
    }

    public static int Main(string[] args)
    {
        RegisterScenes();
        Player.Start(0);
        Player.Run(Console.In);
        return 0;
    }
}
