/// <summary>
/// Rockets, bombs and batteries.
/// </summary>
public interface IBomb {
}
