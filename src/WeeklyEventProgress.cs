using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The player's progress in the current weekly event. JSON names a, d, e and g are the keys under
/// users/&lt;uid&gt;/private/ax in the cloud database.
/// </summary>
public class WeeklyEventProgress
{
    [JsonProperty("a")] public int currentLevel;
    [JsonProperty("d")] public int currentBypass;
    [JsonProperty("e"), JsonConverter(typeof(UnixTimeStampConverter))] public DateTime lastTimeCharged;
    [JsonProperty("g")] public bool lastByPassOnHold;
    public int eventID;
    public int iapPurchaseCount;
    public List<bool> rewardClaimed;
    public bool hasUnclaimedReward;
}
