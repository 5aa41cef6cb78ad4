/// <summary>
/// Pairs a level count with whether the level is normal or a weekly event.
/// </summary>
public class LevelDetails
{
    public enum LevelType
    {
        Normal,
        WeeklyEvent
    }

    public int levelCount;
    public LevelType type;
}
