/// <summary>
/// Names of the ShopData _Type column.
/// </summary>
public enum ShopType
{
    Single,
    Bundle,
    SpecialOffer,
    CashbackPromo
}
