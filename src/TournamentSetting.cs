/*
 * Tournament configuration deserialized with Newtonsoft.Json; the three dates are read through
 * MicrosecondEpochConverter, and id is excluded from JSON so it must be assigned separately, which
 * TournamentData needs for its database paths.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class TournamentSetting
{
    [JsonConverter(typeof(MicrosecondEpochConverter))]
    public DateTime countdownStartDate;
    [JsonConverter(typeof(MicrosecondEpochConverter))]
    public DateTime startDate;
    [JsonConverter(typeof(MicrosecondEpochConverter))]
    public DateTime endDate;
    [JsonIgnore]
    public string id;
    public List<TournamentTarget> targets;
    public TournamentRequirements tournamentRequirements;
    public int progressRequiredToJoin;
    /// <summary>
    /// -1 means no participant cap, as IsMaxParticipantExceeded checks.
    /// </summary>
    public int maxParticipant;
    public string type;
    public List<TournamentProgressPrize> tournamentProgressPrizes;
    public List<TournamentPrize> tournamentPrizes;
    public string name;
    public string badgeUrl;
    public bool saveToPlayerData;
    public bool requiredFBLogin;
}
