/// <summary>
/// The plain piece of a slot, which boosters and bonus pieces may replace.
/// </summary>
public interface IDefaultSlotContent {
}
