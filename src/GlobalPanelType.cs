/// <summary>
/// Indexes the name arrays of GlobalPanelBase.
/// </summary>
public enum GlobalPanelType
{
    Coin,
    Gem,
    Prestige,
    Energy,
    Ticket,
    SocialEnergy,
    Storage,
    Influence
}
