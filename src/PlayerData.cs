using System;
using System.Collections.Generic;

/// <summary>
/// The whole save. The private, public and social sections are also the player's record in the
/// cloud database (users/&lt;uid&gt;/private, public, social); the other fields stay on the device.
/// </summary>
public class PlayerData
{
    public PrivateData privateData;
    public PublicData publicData;
    public SocialData socialData;

    public bool muteMusic;
    public bool muteSound;
    public bool isWindowed;
    public bool disableCustomCursor;
    public string currentLanguage;
    public string lastFirebaseId;
    public int todayTotalSession;
    public int consecutiveFailCount;
    public List<int> weeklyEventFailCount;
    public DateTime lastShowInterstitial;
    /// <summary>
    /// 1 after Facebook was newly linked, 2 after signing in to an existing account, 0 once shown.
    /// </summary>
    public int needToShowLoginInfo;
    /// <summary>
    /// Database writes not yet sent, by full path: values for an update, and raw JSON strings.
    /// </summary>
    public Dictionary<string, object> pendingDataToSave = new Dictionary<string, object>();
    public Dictionary<string, string> pendingRawDataToSave = new Dictionary<string, string>();
}
