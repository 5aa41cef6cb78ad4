using System;
using Newtonsoft.Json;

/// <summary>
/// A started cashback offer: its ShopData id and the server time it started.
/// </summary>
public class CashbackPromoData
{
    public string id;
    [JsonConverter(typeof(UnixTimeStampConverter))] public DateTime startDate;
}
