/*
 * Keeps a rechargeable pool of bypass charges for the weekly event, saves the count and charge
 * time locally and to Firebase, and raises events so views can follow it. A lazily created
 * singleton holds the state. Init must run first: it sets the cooldown, the maximum and the charge
 * clock, then schedules UpdateView every second. UpdateView refills the whole pool only when it is
 * empty and one full cooldown has passed. RechargeBypass and ReduceBypass keep the count within 0
 * to MaxBypass, write the same three progress fields locally and remotely, and raise BypassAdded
 * or BypassReduced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventBypass : MonoBehaviour
{
    private static EventBypass _instance;

    public static readonly int REFILL_COST = 50;
    public static EventBypass Instance
    {
        get
        {
            if (_instance == null)
            {
                // The component is created on its first access, and DontDestroyOnLoad keeps it
                // alive across scene loads.
                _instance = new GameObject("EventBypass").AddComponent<EventBypass>();
                DontDestroyOnLoad(_instance);
            }

            return _instance;
        }
    }

    public int MaxBypass { get; set; }

    public int CurrentBypass { get; set; }

    public DateTime LastTimeCharged { get; set; }

    public float ChargeCooldown { get; set; }

    public bool Initialized { get; set; }

    public bool IsFull => CurrentBypass == MaxBypass;

    /// <summary>
    /// Zero is the only state in which UpdateView refills the pool.
    /// </summary>
    public bool IsCharging => CurrentBypass == 0;

    public event BypassAddedEvent BypassAdded;
    public delegate void BypassAddedEvent(int currentBypass);

    public event BypassReducedEvent BypassReduced;
    public delegate void BypassReducedEvent(int currentBypass);

    public event TimeUpdatedEvent TimeUpdated;
    public delegate void TimeUpdatedEvent(TimeSpan neededTimeToCharge);

    /// <summary>
    /// Cooldown is in seconds, so the default is 7200 (two hours) with three charges. A
    /// default(DateTime) means no time was stored, so charging starts now. A stored time in the
    /// future is clamped to now, so the wait never exceeds one cooldown.
    /// </summary>
    public void Init(int current, DateTime lastChanged, float cooldown = 2 * 60 * 60, int max = 3)
    {
        ChargeCooldown = cooldown;
        MaxBypass = max;

        CurrentBypass = current;

        var currentTime = Core.Instance.timeManager.GetCurrentTime();
        if (lastChanged == default(DateTime))
        {
            LastTimeCharged = currentTime;
        }
        else
        {
            LastTimeCharged = lastChanged;
            if (LastTimeCharged > currentTime)
            {
                LastTimeCharged = currentTime;
            }
        }

        Initialized = true;

        InvokeRepeating(nameof(UpdateView), 0, 1);
    }

    public void RechargeBypass(int count = 1)
    {
        // Clamped to the maximum. For example, current 1, count 3 and max 3 give 3. When the pool
        // is already full, newAmount equals CurrentBypass and nothing is saved or raised.
        var newAmount = Mathf.Min(CurrentBypass + count, MaxBypass);
        if (newAmount > CurrentBypass)
        {
            LastTimeCharged = Core.Instance.timeManager.GetCurrentTime();

            CurrentBypass = newAmount;

            Dictionary<string, object> updatedValue = new Dictionary<string, object>();
            SaveManager.playerData.privateData.weeklyEventProgress.lastTimeCharged = LastTimeCharged;
            SaveManager.playerData.privateData.weeklyEventProgress.currentBypass = CurrentBypass;
            // The pool is no longer empty, so the flag that sends the player back to a checkpoint
            // is cleared.
            SaveManager.playerData.privateData.weeklyEventProgress.lastByPassOnHold = false;

            SaveManager.SaveGame(true, false, true);

            // These keys carry the same three progress fields just saved locally, with the time as
            // a Unix timestamp.
            updatedValue["private/ax/e"] = SaveManager.playerData.privateData.weeklyEventProgress.lastTimeCharged.ToUnixTimeStamp();
            updatedValue["private/ax/d"] = SaveManager.playerData.privateData.weeklyEventProgress.currentBypass;
            updatedValue["private/ax/g"] = SaveManager.playerData.privateData.weeklyEventProgress.lastByPassOnHold;

            FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(updatedValue, null, false, true);
            BypassAdded?.Invoke(CurrentBypass);
        }
    }

    public void ReduceBypass(int count = 1, bool shouldUpdateChargeTime = true)
    {
        // Clamped at zero. For example, current 1 and count 3 give 0. An already empty pool
        // changes nothing.
        var newAmount = Mathf.Max(CurrentBypass - count, 0);
        if (CurrentBypass > newAmount)
        {
            // The charge clock restarts and lastByPassOnHold is set only when the last charge is
            // spent. With shouldUpdateChargeTime false, the earlier time and flag are kept.
            if (newAmount == 0 && shouldUpdateChargeTime)
            {
                LastTimeCharged = Core.Instance.timeManager.GetCurrentTime();
                SaveManager.playerData.privateData.weeklyEventProgress.lastByPassOnHold = true;
            }

            CurrentBypass = newAmount;

            Dictionary<string, object> updatedValue = new Dictionary<string, object>();
            SaveManager.playerData.privateData.weeklyEventProgress.lastTimeCharged = LastTimeCharged;
            SaveManager.playerData.privateData.weeklyEventProgress.currentBypass = CurrentBypass;

            SaveManager.SaveGame(true, false, true);

            updatedValue["private/ax/e"] = SaveManager.playerData.privateData.weeklyEventProgress.lastTimeCharged.ToUnixTimeStamp();
            updatedValue["private/ax/d"] = SaveManager.playerData.privateData.weeklyEventProgress.currentBypass;
            updatedValue["private/ax/g"] = SaveManager.playerData.privateData.weeklyEventProgress.lastByPassOnHold;

            FirebaseBackend.FirebaseManager.Instance.UpdatePlayerData(updatedValue, null, false, true);
            BypassReduced?.Invoke(CurrentBypass);
        }

    }

    private void UpdateView()
    {
        var currentTime = Core.Instance.timeManager.GetCurrentTime();
        var timeDifference = currentTime.Subtract(LastTimeCharged);
        // Counts whole cooldowns since the last charge. For example, 9000 seconds elapsed with a
        // 7200-second cooldown gives 1.
        var newBypass = (int)(timeDifference.TotalSeconds / ChargeCooldown);
        if (newBypass >= 1 && CurrentBypass == 0)
        {
            // Passing MaxBypass fills the pool to the maximum in one step. A pool that is only
            // partly used is never topped up here.
            RechargeBypass(MaxBypass);
        }

        if (CurrentBypass == MaxBypass)
        {
            TimeUpdated?.Invoke(new TimeSpan(0));
        }
        else
        {
            var nextTime = LastTimeCharged.AddSeconds(ChargeCooldown);
            // This can be negative when a cooldown has passed while the pool was neither full nor
            // empty, because only an empty pool refills.
            var timeToCharge = nextTime.Subtract(currentTime);
            TimeUpdated?.Invoke(timeToCharge);
        }
    }

    public double GetChargeTimeLeft()
    {
        if (IsFull)
        {
            // -1 means the pool is full. Otherwise the seconds until the next charge are computed
            // as in UpdateView.
            return -1;
        }

        var currentTime = Core.Instance.timeManager.GetCurrentTime();
        var nextTime = LastTimeCharged.AddSeconds(ChargeCooldown);

        return nextTime.Subtract(currentTime).TotalSeconds;
    }
}
