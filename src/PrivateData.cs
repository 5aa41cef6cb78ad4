/*
 * Player progress, currencies, offers and event state, which Newtonsoft.Json writes as one object.
 * A field with a JsonProperty is stored under that short key, and every other field keeps its own
 * name as the key. Dates marked with UnixTimeStampConverter are read and written through that
 * converter, not as Newtonsoft's default date text. MondayFundayManager reads questStatus and both
 * reads and writes mondayFundayStep.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// JSON names are the keys of users/&lt;uid&gt;/private in the cloud database.
/// </summary>
public class PrivateData
{
    /// <summary>
    /// A renamed field keeps its stored data only while its JsonProperty name stays the same;
    /// changing the letter leaves earlier saves unread under the old key.
    /// </summary>
    [JsonProperty("b")] public float moneySpent;
    [JsonProperty("e")] public double totalCoins;
    [JsonProperty("f")] public int totalGems;
    [JsonProperty("g")] public int totalStars;
    [JsonProperty("h")] public int starBoxProgress;
    [JsonProperty("k")] public List<int> tournamentWinningCounts;
    [JsonProperty("o")] public List<IAPPurchaseData> purchasedIAPs;
    [JsonProperty("p")] public List<int> limitAdsBonusCounter;
    [JsonProperty("q")] public List<int> prestigePoint;
    /// <summary>
    /// Nested lists are stored under one key as JSON arrays of arrays.
    /// </summary>
    [JsonProperty("r")] public List<List<bool>> prestigeRewardClaimed;
    [JsonProperty("s")] public List<List<int>> decorItemLevel;
    [JsonProperty("t")] public List<List<int>> decorItemBought;
    [JsonProperty("u")] public List<List<int>> decorBoughtOrder;
    [JsonProperty("ab")] public List<CooldownData> cooldowns;
    [JsonProperty("ad"), JsonConverter(typeof(UnixTimeStampConverter))] public DateTime firstDayPlayed;
    [JsonProperty("af"), JsonConverter(typeof(UnixTimeStampConverter))] public DateTime lastTimeLivesChanged;
    [JsonProperty("ag")] public int lives;
    [JsonProperty("al"), JsonConverter(typeof(UnixTimeStampConverter))] public DateTime lastDailyBonusShowed;
    [JsonProperty("am")] public bool appReviewed;
    [JsonProperty("an")] public bool noAdsStatus;
    [JsonProperty("au")] public bool hasLikedPage;
    [JsonProperty("av")] public int lastMaxLevelReached;
    [JsonProperty("aw")] public bool friendsGemReward;
    [JsonProperty("ax")] public WeeklyEventProgress weeklyEventProgress;
    [JsonProperty("ay")] public int totalLoginDays;
    [JsonProperty("az")] public int lastDayLoginBonusClaimed;
    [JsonProperty("ba")] public int lastIndexLoginBonusClaimed;
    [JsonProperty("bc"), JsonConverter(typeof(UnixTimeStampConverter))] public DateTime lastLoginBonusIncrease;
    [JsonProperty("bd")] public List<int> completedEventID;
    [JsonProperty("be")] public bool dontShowMaxLevelNotif;
    [JsonProperty("bf")] public CashbackPromoData activeCashbackPromo;
    /// <summary>
    /// MondayFundayManager.UpdateStep moves mondayFundayStep up one when this value is positive and
    /// down one when it is negative, then calls UpdateQuestStatus(0). A zero makes UpdateStep do
    /// nothing.
    /// </summary>
    [JsonProperty("bk")] public int questStatus;
    [JsonProperty("bl")] public int levelofthedayLoseCounter;
    [JsonProperty("bn")] public List<CashbackPromoData> cashbackPromoOffer;
    [JsonProperty("bp")] public bool levelofthedayComplete;
    [JsonProperty("bt")] public int movesCollectorCurrentMovesCount;
    [JsonProperty("bu")] public int movesCollectorID;
    [JsonProperty("bv")] public bool movesCollectorClaim;

    /// <summary>
    /// From here down no field has a JsonProperty, so renaming one changes the key it is saved
    /// under.
    /// </summary>
    public List<int> currentAmulet;
    public List<bool> dialogueShowed;
    public List<List<int>> decorItemUnlocked;
    public List<List<bool>> decorCategoryUnlocked;
    public List<int> achievementState;
    public List<SpecialOffer> specialOffers;
    public List<TreasureChestOffer> treasureChestOffer;
    public FortuneWheelData fortuneWheelData;
    public int currentChallengingLevel;
    public int boxTargetLevel;
    public int adsViewed;
    /// <summary>
    /// MondayFundayManager.CurrentStep saves the game on every write, and UpdateStep keeps the
    /// value between 0 and TotalStep, which is 10.
    /// </summary>
    public int mondayFundayStep;
    public int whoopeeWednesdayStep;
    public int levelofthedayTierRewards;
    public bool levelofthedayHasPlayedGame;
    [JsonConverter(typeof(UnixTimeStampConverter))] public DateTime levelofthedayStartEventDate;
    [JsonConverter(typeof(UnixTimeStampConverter))] public DateTime infiniteLifeEndDate;
    /// <summary>
    /// Time of this player's last write to the cloud record, kept there too; a newer copy in the
    /// cloud means another device saved since.
    /// </summary>
    [JsonConverter(typeof(UnixTimeStampConverter))] public DateTime lastSavedDate;
    public string gameVersion;
}
