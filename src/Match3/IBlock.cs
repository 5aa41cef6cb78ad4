/// <summary>
/// A block: it sits over the slot's chip and takes the slot's hits first.
/// </summary>
public abstract class IBlock : ISlotContent {
}
