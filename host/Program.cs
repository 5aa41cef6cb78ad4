// The start: does the engine's part (the scene table) and hands standard input to the player.
using System;
using UnityPlayer;

public static class Program
{
    // Build index and name of each scene, in the game's SceneID order, with the code that builds its root objects.
    // The scenes' own root objects (SceneTable.Root("Name", typeof(Controller), ...)) are added as the game's scene classes land.
    static readonly (int index, string name, Action build)[] Scenes =
    {
        (0, "Startup", () => { }),
    };

    public static int Main(string[] args)
    {
        foreach (var (index, name, build) in Scenes) SceneTable.Register(index, name, build);
        Player.Start(0);
        Player.Run(Console.In);
        return 0;
    }
}
