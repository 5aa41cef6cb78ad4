/// <summary>
/// Value 0 is "feature_title_1" in the localization.
/// </summary>
public enum FeaturesID
{
    HighestStreak,
    SpecialAbility,
    MysteryGift,
    BrandCollection,
    CityComplete,
    MiniTurings,
    DailyBoosterChest,
    Friends
}
