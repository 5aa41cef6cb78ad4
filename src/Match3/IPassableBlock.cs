/// <summary>
/// A block that falling chips may pass.
/// </summary>
public interface IPassableBlock {
}
