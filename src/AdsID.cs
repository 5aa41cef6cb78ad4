/// <summary>
/// Names four ad kinds; Neutral is value zero, the default.
/// </summary>
public enum AdsID
{
    Neutral,
    Helper,
    Interstitial,
    SuccessLevelComplete
}
