using System;
using Newtonsoft.Json;

/// <summary>
/// Reads and writes a DateTime as microseconds since 1970-01-01 UTC, the form of the dates in the
/// remote event settings.
/// </summary>
public class MicrosecondEpochConverter : JsonConverter<DateTime>
{
    public override void WriteJson(JsonWriter writer, DateTime value, JsonSerializer serializer)
    {
        writer.WriteValue((value.Ticks - Utilities.TimeStampMinValue.Ticks) / 10);
    }

    public override DateTime ReadJson(JsonReader reader, Type objectType, DateTime existingValue, bool hasExistingValue, JsonSerializer serializer)
    {
        return new DateTime(Utilities.TimeStampMinValue.Ticks + Convert.ToInt64(reader.Value) * 10, DateTimeKind.Utc);
    }
}
