using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// JSON names are the keys of users/&lt;uid&gt;/public in the cloud database.
/// </summary>
public class PublicData
{
    [JsonProperty("a")] public string playerName = "";
    [JsonProperty("b")] public int currentLevelPlayed;
    [JsonProperty("c")] public List<bool> roomUnlocked;
    [JsonProperty("d"), JsonConverter(typeof(UnixTimeStampConverter))] public DateTime lastTimePlayed;
    [JsonProperty("e")] public int currentRoom;
    [JsonProperty("h")] public Dictionary<string, int> tournamentParticipated;
    public string facebookId;
}
