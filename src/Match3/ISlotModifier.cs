/// <summary>
/// A slot decoration; a slot may hold several.
/// </summary>
public abstract class ISlotModifier : ISlotContent {
}
