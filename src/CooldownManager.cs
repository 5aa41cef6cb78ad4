/*
 * Tracks per-player cooldowns kept as CooldownData records in the saved private player data, and
 * turns remaining time into localized text. StartCooldown, EndCooldown and SetCooldownStartTime
 * change that list, then save locally and push the whole list to the Firebase backend. GetCooldown
 * derives remaining seconds from a record's start date and duration, and IsOnCooldown,
 * GetCooldownString and ClearUnusedCooldowns build on it. On Start, records whose cooldown has run
 * out are pruned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lean.Localization;
using Newtonsoft.Json;
using UnityEngine;

public class CooldownManager : MonoBehaviour
{
    /// <summary>
    /// Sentinel values stored in the float duration field instead of a length in minutes, so they
    /// are matched with Mathf.Approximately.
    /// </summary>
    public const float DAILY_COOLDOWN = -1;
    public const float MONTHLY_COOLDOWN = -2;
    public static int TOTAL_COOLDOWN_IDS => Utilities.GetEnumEntries<CooldownID>();

    private static Action<CooldownData> dce;

    /// <summary>
    /// Ids listed here keep their record through ClearUnusedCooldowns after their cooldown ends;
    /// with the list empty, every finished record is pruned.
    /// </summary>
    private List<CooldownID> excludedFromClearUnused = new List<CooldownID>
    {
    };

    private void Start()
    {
        ClearUnusedCooldowns();
    }

    public string GetCooldownTextFromTimeLeft(double timeLeft, bool shortened = true)
    {
        var t = TimeSpan.FromSeconds(timeLeft);

        return GetCooldownTextFromTimeLeft(t, shortened);
    }

    /// <summary>
    /// Only the two largest units are shown, picked by the first non-zero of days, hours and
    /// minutes; e.g. 90061 seconds is 1 day 1 hour 1 minute 1 second and gives the day/hour text
    /// with 1 and 1. The key is "cooldown", then "_long" when not shortened, then the unit suffix.
    /// </summary>
    public string GetCooldownTextFromTimeLeft(TimeSpan t, bool shortened)
    {
        string answer;

        if (t.Days > 0)
        {
            answer = string.Format(
                LeanLocalization.GetTranslationText("cooldown" + (shortened ? string.Empty : "_long") + "_d_h")
                    .Replace("(x)", "{0:D1}").Replace("(y)", "{1:D1}"), t.Days, t.Hours);
        }
        else if (t.Hours > 0)
        {
            answer = string.Format(
                LeanLocalization.GetTranslationText("cooldown" + (shortened ? string.Empty : "_long") + "_h_m")
                    .Replace("(x)", "{0:D1}").Replace("(y)", "{1:D1}"), t.Hours, t.Minutes);
        }
        else if (t.Minutes > 0)
        {
            answer = string.Format(
                LeanLocalization.GetTranslationText("cooldown" + (shortened ? string.Empty : "_long") + "_m_s")
                    .Replace("(x)", "{0:D1}").Replace("(y)", "{1:D1}"), t.Minutes, t.Seconds);
        }
        else
        {
            answer = string.Format(
                LeanLocalization.GetTranslationText("cooldown" + (shortened ? string.Empty : "_long") + "_s").Replace(
                    "(x)", "{0:D1}"), t.Seconds);
        }

        return answer;
    }

    public string GetCooldownString(CooldownID id, bool force = true)
    {
        return GetCooldownTextFromTimeLeft(GetCooldown(id, force));
    }

    /// <summary>
    /// Returns remaining whole seconds, 0 with no record or once expired, and -1 when force is
    /// false and server time is unavailable; IsOnCooldown tests for above zero, so -1 counts as not
    /// on cooldown.
    /// </summary>
    public double GetCooldown(CooldownID id, bool force = true)
    {
        if (!Core.Instance.timeManager.isServerTimeAvailable && !force)
        {
            return -1;
        }

        var data = SaveManager.playerData.privateData.cooldowns.FirstOrDefault(data => data.id == id);

        if (data == null)
        {
            return 0;
        }

        double currentTimeCooldown;

        // Ends at the UTC midnight after the start date; e.g. started the same day with now at
        // 18:00, 21600 seconds remain.
        if (Mathf.Approximately(data.duration, DAILY_COOLDOWN))
        {
            var now = DateTime.UtcNow;
            var timestamp = data.startDate;
            currentTimeCooldown = timestamp.Date.AddDays(1).Subtract(now).TotalSeconds;
        }
        else if (Mathf.Approximately(data.duration, MONTHLY_COOLDOWN))
        {
            var now = DateTime.UtcNow;
            var timestamp = data.startDate;
            // Ends at midnight on the first day of the month after the start month, whichever day
            // it began.
            var nextMonth = timestamp.AddMonths(1);
            currentTimeCooldown = new DateTime(nextMonth.Year, nextMonth.Month, 1).Subtract(now).TotalSeconds;
        }
        else
        {
            // Remaining is total minus elapsed; e.g. 30 minutes started 600 seconds ago leaves
            // 1800 - 600 = 1200.
            currentTimeCooldown = DateTime.UtcNow.Subtract(data.startDate).TotalSeconds;

            currentTimeCooldown = GetTotalCooldown(id) - currentTimeCooldown;
        }

        if (currentTimeCooldown < 0)
        {
            return 0; // cooldown finished
        }

        // Rounds up so a partial second still counts, e.g. 12.3 becomes 13.
        return Math.Ceiling(currentTimeCooldown);
    }

    public bool IsOnCooldown(CooldownID id, bool force = true)
    {
        return GetCooldown(id, force) > 0;
    }

    /// <summary>
    /// duration is in minutes or a sentinel. An existing record is reused, so restarting overwrites
    /// its start; daily and monthly starts are truncated to the UTC date so their end is measured
    /// from midnight. After the local save the list is sent as JSON.
    /// </summary>
    public void StartCooldown(CooldownID id, float duration)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Start Cooldown: " + id);
        }

        var time = DateTime.UtcNow;

        var data = SaveManager.playerData.privateData.cooldowns.FirstOrDefault(data => data.id == id);

        if (data == null)
        {
            data = new CooldownData {id = id, startDate = Utilities.TimeStampMinValue, duration = duration};

            SaveManager.playerData.privateData.cooldowns.Add(data);
        }

        if (Mathf.Approximately(duration, DAILY_COOLDOWN) || Mathf.Approximately(duration, MONTHLY_COOLDOWN))
        {
            data.startDate = time.Date;
            data.duration = duration;
        }
        else
        {
            data.startDate = time;
            data.duration = duration;
        }

        SaveManager.SaveGame(true, false, true);
        FirebaseBackend.FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>
        {
            {"private/ab", JsonConvert.SerializeObject(SaveManager.playerData.privateData.cooldowns)}
        }, force: true);
    }

    /// <summary>
    /// Converts the stored minutes to seconds; GetCooldown calls it only for fixed durations.
    /// </summary>
    public float GetTotalCooldown(CooldownID id)
    {
        var data = SaveManager.playerData.privateData.cooldowns.FirstOrDefault(data => data.id == id);

        var returnVal = data.duration;

        return returnVal * 60;
    }

    /// <summary>
    /// With the record gone, GetCooldown returns 0 at once; the shorter list is saved and pushed as
    /// in StartCooldown.
    /// </summary>
    public void EndCooldown(CooldownID id)
    {
        SaveManager.playerData.privateData.cooldowns.RemoveAll(data => data.id == id);

        SaveManager.SaveGame(true, false, true);
        FirebaseBackend.FirebaseManager.Instance.UpdatePlayerDataRaw(new Dictionary<string, string>
        {
            {"private/ab", JsonConvert.SerializeObject(SaveManager.playerData.privateData.cooldowns)}
        }, force: true);
    }

    public DateTime GetStartTime(CooldownID id)
    {
        var data = SaveManager.playerData.privateData.cooldowns.FirstOrDefault(data => data.id == id);

        if (data != null)
        {
            return data.startDate;
        }

        return Utilities.TimeStampMinValue;
    }

    /// <summary>
    /// Only an existing record is changed and saved, but the list is pushed either way, here as
    /// objects through UpdatePlayerData rather than a JSON string.
    /// </summary>
    public void SetCooldownStartTime(CooldownID id, DateTime time)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Set CD start time: " + id + " to " + time);
        }

        var data = SaveManager.playerData.privateData.cooldowns.FirstOrDefault(data => data.id == id);

        if (data != null)
        {
            data.startDate = time;
            SaveManager.SaveGame(true, false, true);
        }

        FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(new Dictionary<string, object>
        {
            {"private/ab", SaveManager.playerData.privateData.cooldowns}
        }, force: true);
    }

    public void ClearUnusedCooldowns()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Clear Unused Cooldowns!");
        }

        // IsOnCooldown runs with force left true, so records are judged even without server time.
        SaveManager.playerData.privateData.cooldowns.RemoveAll(data =>
            !excludedFromClearUnused.Contains(data.id) && !IsOnCooldown(data.id));

        if (Debug.isDebugBuild)
        {
            Debug.Log("Total Cooldown save data: " + SaveManager.playerData.privateData.cooldowns.Count);
            SaveManager.playerData.privateData.cooldowns.ForEach(data =>
            {
                Debug.Log("id: " + data.id + ", startDate: " + data.startDate + ", duration: " + data.duration);
            });
        }
    }
}
