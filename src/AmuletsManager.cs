/*
 * Reads and changes the saved count of each booster, using the AmuletID value as the index into
 * currentAmulet, and takes display data from the BoosterData row whose _Idx matches. Increasing
 * always saves the game; decreasing changes and saves only when the count is above zero, so this
 * class never takes a count below zero.
 */
using Google2u;

/// <summary>
/// Owned booster counts, kept in SaveManager currentAmulet by AmuletID; name, price and currency
/// come from the BoosterData row.
/// </summary>
public class AmuletsManager
{
    public int GetCurrentAmuletOwned(AmuletID id)
    {
        return SaveManager.playerData.privateData.currentAmulet[(int)id];
    }

    public void IncreaseCurrentAmuletOwned(AmuletID id, int amount)
    {
        SaveManager.playerData.privateData.currentAmulet[(int)id] += amount;
        SaveManager.SaveGame();
    }

    public void DecreaseCurrentAmuletOwned(AmuletID id)
    {
        if (SaveManager.playerData.privateData.currentAmulet[(int)id] > 0)
        {
            SaveManager.playerData.privateData.currentAmulet[(int)id]--;
            SaveManager.SaveGame();
        }
    }

    public string GetName(AmuletID id)
    {
        // The key is the lower-cased id, e.g. Double_Drill gives "booster_double_drill"; the
        // fallback is the row's _Name with underscores turned into spaces.
        return Utilities.GetTranslationText("booster_" + id.ToString().ToLower(), GetRow(id)._Name.Replace('_', ' '));
    }

    public string GetDescription(AmuletID id)
    {
        return GetRow(id)._Description;
    }

    public int GetPrice(AmuletID id)
    {
        return GetRow(id)._Price;
    }

    public string GetPriceType(AmuletID id)
    {
        return GetRow(id)._PriceType;
    }

    BoosterDataRow GetRow(AmuletID id)
    {
        return BoosterData.Instance.Rows.Find(x => x._Idx == (int)id);
    }
}
