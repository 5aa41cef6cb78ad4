/*
 * Mirrors tournament settings from the Firebase Realtime Database into tournamentDataDict and
 * writes the player's tournament progress back. Init must run once FirebaseManager is initialized.
 * It subscribes to settings whose internalTesting is false, and also to internal ones in cheat or
 * debug builds, or once the credits window raises CheatActivated. Added children create
 * TournamentData entries and raise NewTournamentAdded. Added and changed children with a future
 * start date schedule a DOTween delayed call with id "tournament_<key>" that raises
 * NewTournamentCountdownStarted at that date. AddProgressIfConditionMet scores recent GameStatus
 * sessions against each entry's target conditions and sends every resulting write in a single
 * UpdateData call.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Firebase.Database;
using Newtonsoft.Json;
using UnityEngine;

public class TournamentManager : MonoBehaviour
{
    public delegate void NewTournamentAddedEvent(TournamentData data);
    public event NewTournamentAddedEvent NewTournamentAdded;

    public delegate void NewTournamentCountdownStartedEvent(TournamentData data);
    public event NewTournamentCountdownStartedEvent NewTournamentCountdownStarted;

    /// <summary>
    /// The queries are kept so OnDestroy can detach the same handlers.
    /// </summary>
    private Query tournamentDataRef;
    private Query internalTournamentDataRef;

    public Dictionary<string, TournamentData> tournamentDataDict = new Dictionary<string, TournamentData>();

    /// <summary>
    /// Set only by InitLevelLimit; nothing in this class reads it.
    /// </summary>
    public int tournamentLevelLimit;
    public bool IsInitialized;

    /// <summary>
    /// Returns without setting IsInitialized when Firebase is not ready, so the caller has to call
    /// again later.
    /// </summary>
    public void Init()
    {
        if (!FirebaseBackend.FirebaseManager.IsInitialized)
        {
            return;
        }
            
        Debug.Log("Init TournamentManager");
        tournamentDataRef = FirebaseDatabase.DefaultInstance.GetReference("tournament/settings/").OrderByChild("internalTesting").EqualTo(false);
        tournamentDataRef.ChildAdded += OnTournamentSettingFetched;
        tournamentDataRef.ChildChanged += OnTournamentSettingChanged;
        // Outside cheat or debug builds, internal-testing tournaments are subscribed only once
        // CheatActivated fires.
        if (Settings.cheatActivate || Debug.isDebugBuild)
        {
            internalTournamentDataRef = FirebaseDatabase.DefaultInstance.GetReference("tournament/settings/").OrderByChild("internalTesting").EqualTo(true);
            internalTournamentDataRef.ChildAdded += OnTournamentSettingFetched;
            internalTournamentDataRef.ChildChanged += OnTournamentSettingChanged;
        }
        else
        {
            Windows.AllScene.WCredits.CheatActivated += OnCheatActivated;
        }
        IsInitialized = true;
    }

    private void OnCheatActivated()
    {
        internalTournamentDataRef = FirebaseDatabase.DefaultInstance.GetReference("tournament/settings/").OrderByChild("internalTesting").EqualTo(true);
        internalTournamentDataRef.ChildAdded += OnTournamentSettingFetched;
        internalTournamentDataRef.ChildChanged += OnTournamentSettingChanged;
    }

    /// <summary>
    /// Skips teardown while the app is quitting. Otherwise it disposes each TournamentData, drops
    /// the dictionary and unsubscribes from both queries and the cheat event.
    /// </summary>
    private void OnDestroy()
    {
        if (Core.isQuitting)
            return;
        
        if (tournamentDataDict is object)
        {
            foreach (var key in tournamentDataDict.Keys)
            {
                tournamentDataDict[key].Dispose();
            }
            tournamentDataDict.Clear();
            tournamentDataDict = null;
        }

        if (tournamentDataRef is object)
        {
            tournamentDataRef.ChildAdded -= OnTournamentSettingFetched;
            tournamentDataRef.ChildChanged -= OnTournamentSettingChanged;
            tournamentDataRef = null;
        }

        if (internalTournamentDataRef is object)
        {
            internalTournamentDataRef.ChildAdded -= OnTournamentSettingFetched;
            internalTournamentDataRef.ChildChanged -= OnTournamentSettingChanged;
            internalTournamentDataRef = null;
        }
        Windows.AllScene.WCredits.CheatActivated -= OnCheatActivated;
    }

    private void OnTournamentSettingChanged(object sender, ChildChangedEventArgs e)
    {
        // Snapshots with an error or no value are ignored.
        if (e.DatabaseError is null && e.Snapshot is object && e.Snapshot.Value is object)
        {
            TournamentSetting newSetting = JsonConvert.DeserializeObject<TournamentSetting>(e.Snapshot.GetRawJsonValue());
            newSetting.id = e.Snapshot.Key;
            // The key must already have been added by OnTournamentSettingFetched, because the
            // Dictionary indexer throws on a missing key. Only settings is replaced; the rest of
            // the entry is kept.
            tournamentDataDict[e.Snapshot.Key].settings = newSetting;
            if (Core.Instance.timeManager.GetCurrentTime() < newSetting.startDate)
            {
                TimeSpan timeTillStart = newSetting.startDate.Subtract(Core.Instance.timeManager.GetCurrentTime());
                // Cancels the pending countdown with the same id before a new one is scheduled, so
                // a moved start date raises the event once.
                DOTween.Kill("tournament_" + e.Snapshot.Key, false);
                // The delay is in seconds, so a start 90 minutes ahead gives a delay of 5400.
                DOVirtual.DelayedCall((float)timeTillStart.TotalSeconds, () =>
                {
                    NewTournamentCountdownStarted?.Invoke(tournamentDataDict[e.Snapshot.Key]);
                }).SetId("tournament_" + e.Snapshot.Key);
            }
        }
    }

    /// <summary>
    /// Fires every time a child is added to tournament data path which is when there is a tournament event
    /// </summary>
    void OnTournamentSettingFetched(object sender, ChildChangedEventArgs e)
    {
        if (e.DatabaseError is null && e.Snapshot is object && e.Snapshot.Value is object)
        {
            Debug.Log("Tournament settings fetch");
            TournamentSetting newSetting = JsonConvert.DeserializeObject<TournamentSetting>(e.Snapshot.GetRawJsonValue());
            newSetting.id = e.Snapshot.Key;
            // Dictionary.Add throws if the same key arrives twice.
            tournamentDataDict.Add(e.Snapshot.Key, new TournamentData()
            {
                settings = newSetting
            });
            // Only tournaments that have not yet started get a countdown call.
            if (Core.Instance.timeManager.GetCurrentTime() < newSetting.startDate)
            {
                DOVirtual.DelayedCall((float)newSetting.startDate.Subtract(Core.Instance.timeManager.GetCurrentTime()).TotalSeconds, () =>
                {
                    NewTournamentCountdownStarted?.Invoke(tournamentDataDict[e.Snapshot.Key]);
                }).SetId("tournament_" + e.Snapshot.Key);
            }
            // Raised for every valid child, whether or not a countdown was scheduled.
            NewTournamentAdded?.Invoke(tournamentDataDict[e.Snapshot.Key]);
        }
    }

    /// <summary>
    /// Returns copy of all available tournament
    /// </summary>
    public List<TournamentData> GetAllTournamentData()
    {
        // The list is new, but its entries are the same TournamentData instances held in the
        // dictionary, so changes to them are shared.
        var returnList = new List<TournamentData>();
        foreach (string key in tournamentDataDict.Keys)
        {
            returnList.Add(tournamentDataDict[key]);
        }
        return returnList;
    }

    /// <summary>
    /// Searches by reference. The data is disposed even when it was not found in the dictionary.
    /// </summary>
    public void RemoveTournamentData(TournamentData data)
    {
        string keyToBeRemoved = null;
        foreach (string key in tournamentDataDict.Keys)
        {
            if (tournamentDataDict[key] == data)
            {
                keyToBeRemoved = key;
                break;
            }
        }
        if(!string.IsNullOrEmpty(keyToBeRemoved))
        {
            tournamentDataDict.Remove(keyToBeRemoved);
        }
        data.Dispose();
    }

    /// <summary>
    /// Keys are database child keys, which are also the settings ids; an unknown key gives null.
    /// </summary>
    public TournamentData GetTournamentData(string tournamentName)
    {
        if (!tournamentDataDict.ContainsKey(tournamentName))
        {
            return null;
        }
        return tournamentDataDict[tournamentName];
    }

    /// <summary>
    /// Compares with the operator named by the string, so (5, 3, "&gt;=") gives true. An unlisted
    /// operator logs an error and counts as false.
    /// </summary>
    public bool ProcessValue(float value1, float value2, string conditonOperator)
    {
        switch (conditonOperator)
        {
            case ">":
                return value1 > value2;
            case "<":
                return value1 < value2;
            case ">=":
                return value1 >= value2;
            case "<=":
                return value1 <= value2;
            case "!=":
                return value1 != value2;
            case "==":
                return value1 == value2;
            default:
                Debug.LogError("Operator not listed");
                return false;
        }
    }

    /// <summary>
    /// Does nothing unless Firebase is initialized and a user is logged in.
    /// </summary>
    public void AddProgressIfConditionMet()
    {
        if(!FirebaseBackend.FirebaseManager.IsInitialized)
        {
            return;
        }
        if (!FirebaseBackend.FirebaseManager.Instance.Auth.IsLoggedIn)
        {
            return;
        }
        // check based on results of player's last game
        int totalProgressGain = 0;
        List<TournamentData> tournamentList = GetAllTournamentData();
        Dictionary<string, object> targetsToUpdate = new Dictionary<string, object>();
        string playerId = FirebaseBackend.FirebaseManager.Instance.Auth.GetFirebaseUser().UserId;
        for (int i = 0; i < tournamentList.Count; i++)
        {
            // Only ongoing tournaments that already hold a record for this player are scored.
            if (!tournamentList[i].IsTournamentOnGoing || tournamentList[i].myTournamentData is null)
                continue;
            totalProgressGain = 0;
            // During the countdown, or while the player has no room yet, the entry requirement
            // targets are checked; otherwise the tournament's regular targets are.
            if (tournamentList[i].IsTournamentInCountdown || (tournamentList[i].IsTournamentOnGoing && string.IsNullOrEmpty(tournamentList[i].myTournamentData.room)))
            {
                for (int j = 0; j < tournamentList[i].settings.tournamentRequirements.tournamentTargetRequirements.Count; j++)
                {
                    if (IsConditionMet(tournamentList[i].settings.tournamentRequirements.tournamentTargetRequirements[j].conditions))
                    {
                        // Gains are not summed: the best single met target counts, so met targets
                        // worth 2 and 5 give 5.
                        totalProgressGain = Mathf.Max(totalProgressGain, GetGainedProgress(tournamentList[i].settings.tournamentRequirements.tournamentTargetRequirements[j]));
                    }
                }
            }
            else
            {
                for (int j = 0; j < tournamentList[i].settings.targets.Count; j++)
                {
                    if (IsConditionMet(tournamentList[i].settings.targets[j].conditions))
                    {
                        totalProgressGain = Mathf.Max(totalProgressGain, GetGainedProgress(tournamentList[i].settings.targets[j]));
                    }
                }
            }

            if (!string.IsNullOrEmpty(tournamentList[i].myTournamentData.room))
            {
                // The room name is the text after the first '|': "abc|gold" gives "gold". With no
                // '|', IndexOf returns -1, so nameIndex is 0 and the whole string is used.
                int nameIndex = tournamentList[i].myTournamentData.room.IndexOf('|') + 1;
                string roomName = tournamentList[i].myTournamentData.room.Substring(nameIndex, tournamentList[i].myTournamentData.room.Length - nameIndex);
                tournamentList[i].myTournamentData.progress += totalProgressGain;
                // The same new total is written both under the room's player entry and under the
                // tournament-level player entry.
                targetsToUpdate.Add($"tournament/{tournamentList[i].settings.id}/rooms/{roomName}/roomIds/{tournamentList[i].myTournamentData.room}/players/{playerId}/progress/", tournamentList[i].myTournamentData.progress);
                targetsToUpdate.Add($"tournament/{tournamentList[i].settings.id}/players/{playerId}/progress/", tournamentList[i].myTournamentData.progress);
            }
            else if(tournamentList[i].settings.progressRequiredToJoin > tournamentList[i].myTournamentData.progress)
            {
                // Without a room, progress is added only while it is still below
                // progressRequiredToJoin. The player's name and Facebook id are written alongside
                // it.
                tournamentList[i].myTournamentData.progress += totalProgressGain;
                targetsToUpdate.Add($"tournament/{tournamentList[i].settings.id}/players/{playerId}/progress/", tournamentList[i].myTournamentData.progress);
                targetsToUpdate.Add($"tournament/{tournamentList[i].settings.id}/players/{playerId}/playerName/", SaveManager.playerData.publicData.playerName);
                targetsToUpdate.Add($"tournament/{tournamentList[i].settings.id}/players/{playerId}/facebookId/", SaveManager.playerData.publicData.facebookId);
            }
        }
        // All paths go in one batched update, which may be empty.
        FirebaseBackend.FirebaseManager.Instance.UpdateData(targetsToUpdate);
    }

    /// <summary>
    /// In "value" mode it sums the condition's status over recent sessions, and in "target" mode it
    /// multiplies consecutive by the target value. A numeric string returns that number, and
    /// anything else returns 0. In the first two modes only the first condition is used, since the
    /// loop returns on its first pass; with no conditions the result is 0.
    /// </summary>
    int GetGainedProgress(TournamentTarget target)
    {
        if (target.progressGain == "value")
        {
            for (int i = 0; i < target.conditions.Count; i++)
            {
                int consecutive = target.conditions[i].consecutive;
                int totalGained = 0;
                // Covers consecutive + 1 sessions counting back from the newest: SessionCount 10
                // and consecutive 2 read sessions 9, 8 and 7.
                for (int j = GameStatus.Instance.SessionCount - 1; j >= GameStatus.Instance.SessionCount - 1 - consecutive; j--)
                {
                    var sessionLog = GameStatus.Instance.GetSessionStatus(j);
                    totalGained += sessionLog[target.conditions[i].Status];
                }
                return totalGained;
            }
        }
        else if (target.progressGain == "target")
        {
            for (int i = 0; i < target.conditions.Count; i++)
            {
                return target.conditions[i].consecutive * target.conditions[i].TargetValue;
            }
        }
        else if (int.TryParse(target.progressGain, out int result))
        {
            return result;
        }
        return 0;
    }

    /// <summary>
    /// Every condition must hold in each of the last consecutive + 1 sessions. The first failure
    /// returns false, and an empty list returns true. With consecutive 1, sessions SessionCount-1
    /// and SessionCount-2 are checked.
    /// </summary>
    public bool IsConditionMet(List<TournamentGameCondition> conditions)
    {
        bool result = true;
        for (int i = 0; i < conditions.Count; i++)
        {
            for (int j = 0; j <= conditions[i].consecutive; j++)
            {
                var sessionLog = GameStatus.Instance.GetSessionStatus(GameStatus.Instance.SessionCount - (j + 1));
                float usedValue = sessionLog[conditions[i].Status];
                result = ProcessValue(usedValue, conditions[i].TargetValue, conditions[i].Operator);
                if (!result)
                {
                    return result;
                }
            }
        }
        return result;
    }

    public void InitLevelLimit(GameDetails details)
    {
        tournamentLevelLimit = details.tournamentLevelLimit;
    }
}
