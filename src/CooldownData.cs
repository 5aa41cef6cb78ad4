using System;
using Newtonsoft.Json;

public class CooldownData
{
    public CooldownID id;
    [JsonConverter(typeof(UnixTimeStampConverter))] public DateTime startDate;
    /// <summary>
    /// Minutes, or CooldownManager.DAILY_COOLDOWN / MONTHLY_COOLDOWN.
    /// </summary>
    public float duration;
}
