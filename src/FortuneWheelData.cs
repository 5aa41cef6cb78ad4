using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class FortuneWheelData
{
    [JsonConverter(typeof(UnixTimeStampConverter))] public DateTime LastSpin;
    public int claimCount;
    public bool hasWatchedAds;
    /// <summary>
    /// The wheel's rewards for today, each "amount texture".
    /// </summary>
    public List<string> todayRewards;
}
