// The start: does the engine's part (the scene table) and hands standard input to the player.
using System;
using UnityEngine;
using UnityPlayer;

public static class Program
{
    // The scene table: for each build index (the game's SceneID values), the root objects the scene holds,
    // built as SceneTable.Root("Name", typeof(Component), ...) and SceneTable.Child(parent, "Name", ...).
    static readonly (int index, Action build)[] Scenes =
    {
        (0, () => SceneTable.Child(null, "SessionAssistant", new[] { "windowFailed", "ProgressLoseWindow" }, typeof(SessionAssistant))),
        (1, () => SceneTable.Root("Startup", typeof(StartupController))),
        (2, () => { MainCamera(); SceneTable.Root("TitleSceneController", typeof(TitleSceneController)).tag = "GameController"; }),
        (3, () =>
        {
            MainCamera();
            var decor = SceneTable.Root("DecorSceneController", typeof(DecorSceneController));
            decor.tag = "GameController";
            SceneTable.Child(decor.transform.Find("mailButton").gameObject, "mailNotif", typeof(MailNotifController));
        }),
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

    static string SceneName(int index) =>
        Type.GetType("SceneID, Game") is Type id && Enum.IsDefined(id, index) ? Enum.GetName(id, index) : "Scene" + index;

    public static int Main(string[] args)
    {
        foreach (var (index, build) in Scenes) SceneTable.Register(index, SceneName(index), build);
        Player.Start(0);
        Player.Run(Console.In);
        return 0;
    }
}
