/// <summary>
/// What a reward or cost item is; Utilities.ParseRegular sets it from the item texture.
/// </summary>
public enum RegularType
{
    Item,
    Money,
    Gem,
    Chest,
    Booster,
    Lives,
    InfiniteLife
}
