/// <summary>
/// Options with defaults: five material kinds, and a booster max price counted in money.
/// </summary>
public class ParseRegularParams{
    public int boosterMaxPrice;
    public int materialKinds = 5;
    public string boosterMaxPriceType = "money";
}
