public class TreasureChestOffer
{
}
