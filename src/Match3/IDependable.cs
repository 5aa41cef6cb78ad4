/// <summary>
/// A goal whose counter waits on other counters.
/// </summary>
public interface IDependable {
}
