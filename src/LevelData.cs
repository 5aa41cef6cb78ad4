using System.Collections.Generic;
using Google2u;

/// <summary>
/// The level being played: its kind, the boosters picked for it and how often it failed, and the
/// number of normal levels from Details.txt.
/// </summary>
public class LevelData
{
    static LevelData instance;
    public static LevelData Instance
    {
        get { return instance ?? (instance = new LevelData()); }
    }

    /// <summary>
    /// A failed level offers one owned head-start booster from this many fails on.
    /// </summary>
    public const int USE_BOOSTER_OFFER_FAIL_COUNT = 2;

    public GameDetails.LevelType CurrentLevelType { get; set; }
    public List<BoosterDataRow> usedBoosterID = new List<BoosterDataRow>();
    public int currentLevelFailCount;
    public int CurrentLevelCount { get; private set; }

    public bool HasPassedNormalLeveling
    {
        get { return SaveManager.playerData.publicData.currentLevelPlayed >= CurrentLevelCount; }
    }

    public void Init(GameDetails details)
    {
        CurrentLevelCount = details.levelCount;
        CurrentLevelType = details.type;
    }

    /// <summary>
    /// After enough fails with no booster picked, the first unlocked head-start booster the player
    /// owns; otherwise null.
    /// </summary>
    public BoosterDataRow CheckUseBoosterOffer()
    {
        if (currentLevelFailCount < USE_BOOSTER_OFFER_FAIL_COUNT || usedBoosterID.Count > 0)
        {
            return null;
        }
        return BoosterData.Instance.Rows.Find(x => x._Type == "HeadStartBooster"
            && Utilities.CheckRequirements(SaveManager.playerData.publicData.currentRoom, x._Requirements)
            && Core.Instance.amuletsManager.GetCurrentAmuletOwned((AmuletID)x._Idx) > 0);
    }
}
