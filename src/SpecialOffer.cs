using System;
using Newtonsoft.Json;

/// <summary>
/// Saved state of one special offer, by its ShopData id.
/// </summary>
public class SpecialOffer
{
    public string offerID;
    [JsonConverter(typeof(UnixTimeStampConverter))] public DateTime lastShown;
    public int boughtCount;
}
