/*
 * Holds one friend entry. JSON fills the plain fields and the four event-raising properties, while
 * the DateTime properties are JsonIgnore views over the long stamps, so only the longs are stored.
 * Listeners use the events to redraw when a property is set later.
 */
using System;
using Newtonsoft.Json;

/// <summary>
/// A friend's entry under users/&lt;uid&gt;/social/friends. Times are Unix time stamps. Changing the
/// name, level, challenge level or Facebook id raises its event.
/// </summary>
public class Friend
{
    public event Action<string> NameChanged;
    public event Action<string> LevelChanged;
    public event Action<string> ChallengeLevel;
    public event Action<string> FacebookIdChanged;

    /// <summary>
    /// Kept out of JSON, so a freshly deserialized Friend has it null until the caller assigns it.
    /// </summary>
    [JsonIgnore] public string Id;

    string _name, _level, _challengeLevel, _facebookId;

    /// <summary>
    /// Each set fires its event, even when the new value equals the old one.
    /// </summary>
    public string name { get { return _name; } set { _name = value; NameChanged?.Invoke(value); } }
    public string level { get { return _level; } set { _level = value; LevelChanged?.Invoke(value); } }
    public string challengeLevel { get { return _challengeLevel; } set { _challengeLevel = value; ChallengeLevel?.Invoke(value); } }
    public string facebookId { get { return _facebookId; } set { _facebookId = value; FacebookIdChanged?.Invoke(value); } }
    public string currentVersion;
    public long friendSince;
    public long lastUpdateProfile;
    public long lastSendLives;
    public long lastAskLives;

    [JsonIgnore] public DateTime FriendSince { get { return Utilities.UnixTimeStampToDateTime(friendSince); } }
    [JsonIgnore] public DateTime LastSendLives { get { return Utilities.UnixTimeStampToDateTime(lastSendLives); } set { lastSendLives = value.ToUnixTimeStamp(); } }
    [JsonIgnore] public DateTime LastAskLives { get { return Utilities.UnixTimeStampToDateTime(lastAskLives); } set { lastAskLives = value.ToUnixTimeStamp(); } }
}
