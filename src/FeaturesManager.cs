
/// <summary>
/// Answers feature questions for a FeaturesID. IsUnlocked returns true for every listed id, or for
/// any id when the unlock-all setting is on. GetFeatureName and GetLockedDescription fetch
/// localized text under keys built from the id's integer value plus one.
/// </summary>
public class FeaturesManager
{
	public FeaturesManager()
	{
	}

	public bool IsUnlocked(FeaturesID id)
	{
		if (Settings.unlockAllFeatures)
		{
			return true;
		}
		switch (id)
		{
		case FeaturesID.HighestStreak:
		case FeaturesID.SpecialAbility:
		case FeaturesID.MysteryGift:
		case FeaturesID.BrandCollection:
		case FeaturesID.CityComplete:
		case FeaturesID.MiniTurings:
		case FeaturesID.DailyBoosterChest:
		case FeaturesID.Friends:
			return true;
		}
		// Only ids missing from the list above reach this throw, and only when the unlock-all
		// setting is off.
		throw new System.Exception("Feature id not found! Feature: " + id.ToString());
	}

	public string GetFeatureName(FeaturesID id)
	{
		switch (id)
		{
		case FeaturesID.HighestStreak:
		case FeaturesID.SpecialAbility:
		case FeaturesID.MysteryGift:
		case FeaturesID.BrandCollection:
		case FeaturesID.CityComplete:
		case FeaturesID.MiniTurings:
		case FeaturesID.DailyBoosterChest:
			// Friends passes IsUnlocked but is absent from this list, so it falls to default and
			// throws.
			break;
		default:
			throw new System.Exception("Feature name not found! Feature: " + id.ToString());
		}
		// The key is one-based: an id whose enum value is 0 reads "feature_title_1".
		return Lean.Localization.LeanLocalization.GetTranslationText("feature_title_" + ((int)(id + 1)));
	}

	public string GetLockedDescription(FeaturesID id)
	{
		// Unlike GetFeatureName, there is no id check here, so every id builds a key.
		return Lean.Localization.LeanLocalization.GetTranslationText("feature_desc_" + ((int)(id + 1)));
	}
}
