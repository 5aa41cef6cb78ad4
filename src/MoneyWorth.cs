/// <summary>
/// Money values: COMPLETION_BONUS is read-only, while BOMB_BONUS can be changed at runtime.
/// </summary>
public struct MoneyWorth {
    public static float COMPLETION_BONUS { get { return 50; } }
    public static float BOMB_BONUS = 2;
}
