/// <summary>
/// A block that lets a tap reach the chip under it.
/// </summary>
public interface IClickableBlock {
}
