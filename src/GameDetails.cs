/// <summary>
/// Plain data holder for a level's platform, count, tournament limit and type.
/// </summary>
public class GameDetails{
    public string targetPlatform = string.Empty;

    public int levelCount;
    public int tournamentLevelLimit = 300;

    public LevelType type;

    public enum LevelType {
        Normal,
        WeeklyEvent,
        LevelOfTheDay
    }
}
