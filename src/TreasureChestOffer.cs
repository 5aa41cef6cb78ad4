/// <summary>
/// Saved state of one treasure chest offer, by its TreasureChest id: the gems collected into it
/// and whether it was bought.
/// </summary>
public class TreasureChestOffer
{
    public string id;
    public int progress;
    public bool bought;
}
