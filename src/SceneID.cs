/// <summary>
/// Build indices of the scenes. The match-3 scene is index 0 and the decor scene index 3.
/// </summary>
public enum SceneID
{
    Match3Scene = 0,
    Startup = 1,
    TitleScene = 2,
    DecorScene = 3,
    LessonScene = 4,
    HousesScene = DecorScene,
    Decor = DecorScene,
    Match = Match3Scene
}
