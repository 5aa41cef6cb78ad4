/// <summary>
/// A booster used before the level starts.
/// </summary>
public abstract class ISingleUseBooster : IBooster {
}
