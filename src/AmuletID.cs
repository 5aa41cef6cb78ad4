/// <summary>
/// Booster ids, equal to the _Idx of the BoosterData rows.
/// </summary>
public enum AmuletID
{
    Hammer,
    Saw,
    Scraper,
    Shuffle,
    Double_Drill,
    Double_Bomb,
    Double_Battery
}
