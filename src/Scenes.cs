/// <summary>
/// Build indices of the two play scenes, as SceneID numbers them.
/// </summary>
public enum Scenes
{
    MainGame = (int)SceneID.Match3Scene,
    Decor = (int)SceneID.DecorScene
}
