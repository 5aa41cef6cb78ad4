/// <summary>
/// Indexes WrapperClass.ADS_BONUS_LIMIT and the saved limitAdsBonusCounter.
/// </summary>
public enum AdsTarget
{
    None,
    SpinWheel,
    LevelFailed,
    HammerBooster,
    StarBox
}
