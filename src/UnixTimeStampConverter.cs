using System;
using Newtonsoft.Json;

/// <summary>
/// Writes a DateTime as the Unix time stamp of Utilities.ToUnixTimeStamp, the form in which the cloud
/// copy of the save keeps dates, and reads it back.
/// </summary>
public class UnixTimeStampConverter : JsonConverter<DateTime>
{
    public override void WriteJson(JsonWriter writer, DateTime value, JsonSerializer serializer)
    {
        writer.WriteValue(value.ToUnixTimeStamp());
    }

    public override DateTime ReadJson(JsonReader reader, Type objectType, DateTime existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        return Utilities.UnixTimeStampToDateTime(Convert.ToInt64(reader.Value));
    }
}
