/// <summary>
/// A chip collected when it falls onto a DropSlot.
/// </summary>
public interface IDropItem {
}
