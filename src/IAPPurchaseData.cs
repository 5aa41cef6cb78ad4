/*
 * Purchase record of an id and a time, serialized with UnixTimeStampConverter.
 */
using System;
using Newtonsoft.Json;

public class IAPPurchaseData
{
    public string id;
    [JsonConverter(typeof(UnixTimeStampConverter))] public DateTime purchaseDate;
}
